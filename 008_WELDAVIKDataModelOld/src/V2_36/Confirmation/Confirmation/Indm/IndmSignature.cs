/*
 * Signature record attached to an IndmAttachment. It holds the signing time, a local reference to
 * the signer and the signer's full name, plus bookkeeping fields. Through INavigationRules it
 * declares the attachment as its parent and no children. The Relationship on IndmAttachmentId ties
 * it to the attachment's IndmSignatures collection.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// Sets the date to default(DateTimeOffset), the minimum value with zero offset, and the
        /// name to an empty string. Every other string, the signer reference and Version stay null.
        /// </summary>
        public IndmSignature()
        {
            IndmSignatureDate = default(DateTimeOffset);
            IndmSignerFullName = string.Empty;
        }
        public DateTimeOffset IndmSignatureDate { get; set; }
        public GedmLocalReference IndmSigner { get; set; }
        public string IndmSignerFullName { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmSignerId { get; set; }

        [Relationship("IndmAttachment", nameof(IndmAttachment.IndmSignatures))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmAttachmentId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        public IndmAttachment IndmAttachment { get; set; }
        /// <summary>
        /// Serialized under the lower-case JSON key "id" by Newtonsoft.
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        public string Id { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        [ExportIgnore(true)]
        public bool Deleted { get; set; }
        /// <summary>
        /// Returns null rather than an empty collection, so callers must check for null before
        /// iterating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
             // One rule: parent type IndmAttachment, matched through this class's IndmAttachmentId
             // property.
             return new NavigationRule[]{new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), true)};
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
