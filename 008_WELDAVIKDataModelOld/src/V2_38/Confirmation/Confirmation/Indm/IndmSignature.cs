/*
 * Records one signature on an IndmAttachment: when it was made, who signed (as a local reference
 * and a key) and the signer's full name. It implements IData directly rather than deriving from
 * GedmResource, so it declares its own Id, Version, timestamps, Deleted flag and client ids. Its
 * navigation rules name no children and one parent, the attachment.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// The date starts at default(DateTimeOffset), the minimum value, and the name starts empty
        /// rather than null.
        /// </summary>
        public IndmSignature()
        {
            this.IndmSignatureDate = default;
            this.IndmSignerFullName = string.Empty;
        }

        public DateTimeOffset IndmSignatureDate { get; set; }

        public GedmLocalReference IndmSigner { get; set; }

        public string IndmSignerFullName { get; set; }

        /// <summary>
        /// Two Reference attributes: the signer key may point at either an IsdmConfigurationContact
        /// or an IsdmConfigurationEmployeeResource.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmSignerId { get; set; }

        [Relationship("IndmAttachment", "IndmSignatures")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmAttachmentId { get; set; }


        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmAttachment IndmAttachment { get; set; }

        /// <summary>
        /// Written to JSON as lower-case id.
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore]
        [ExportIgnore]
        public string Id { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        [NavigationIgnore]
        public byte[] Version { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        [NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Unlike the other bookkeeping fields, Deleted lacks CompareIgnore.
        /// </summary>
        [ExportIgnore]
        public bool Deleted { get; set; }

        /// <summary>
        /// Returns null because there are no child rules.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), isCollection: true)
            };
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
