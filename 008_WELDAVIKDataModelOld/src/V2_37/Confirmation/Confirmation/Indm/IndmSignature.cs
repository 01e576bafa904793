/*
 * Stores one signature on an attachment: when it was signed and by whom, with the signer's name
 * also kept as text. It implements IData itself, so it declares its own id, version, timestamps
 * and deleted flag. GetParent points navigation at the owning IndmAttachment through
 * IndmAttachmentId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules
    {
        public IndmSignature()
        {
            // new DateTimeOffset() gives the default value with a zero offset, not the current
            // time.
            IndmSignatureDate = new DateTimeOffset();
            IndmSignerFullName = string.Empty;
        }

        public DateTimeOffset IndmSignatureDate { get; set; }

        public GedmLocalReference IndmSigner { get; set; }

        public string IndmSignerFullName { get; set; }

        /// <summary>
        /// The two Reference attributes let the signer id refer either to a configuration contact
        /// or to an employee resource.
        /// </summary>
        [CompareIgnore][ExportIgnore]
        [Reference(typeof(IsdmConfigurationContact))]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmSignerId { get; set; }

        [Relationship("IndmAttachment", "IndmSignatures")]
        [CompareIgnore][ExportIgnore]
        public string IndmAttachmentId { get; set; }
        [NavigationIgnore]   [JsonIgnore]  [CompareIgnore][ExportIgnore]
        public IndmAttachment IndmAttachment { get; set; }


        /// <summary>
        /// JsonProperty makes Newtonsoft read and write this property under the name "id".
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore]
        public string Id { get;  set; }

        [CompareIgnore][ExportIgnore][NavigationIgnore]
        public byte[] Version { get;  set; }
        [CompareIgnore][ExportIgnore][NavigationIgnore]
        public DateTimeOffset? CreatedAt { get; set; }
        [CompareIgnore][ExportIgnore]
        public DateTimeOffset? UpdatedAt { get;set; }

        [ExportIgnore]
        public bool Deleted { get; set; }

        /// <summary>
        /// Returns null, not an empty list, so callers must check for null before iterating.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new List<NavigationRule> { new NavigationRule(typeof(IndmAttachment),"IndmAttachmentId",typeof(IndmSignature),true) };
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
