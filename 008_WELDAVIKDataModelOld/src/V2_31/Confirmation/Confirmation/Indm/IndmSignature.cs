using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Signature
    /// </summary>
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IndmSignature()
        {
            // The signature date starts at the default DateTimeOffset value, so an unsigned record
            // carries that value rather than null.
            IndmSignatureDate = default(DateTimeOffset);
            // The signer name starts empty rather than null.
            IndmSignerFullName = string.Empty;
        }

        /// <summary>
        /// Signature date
        /// </summary>
        public DateTimeOffset IndmSignatureDate { get; set; }

        /// <summary>
        /// Signer 
        /// </summary>
        public GedmLocalReference IndmSigner { get; set; }

        /// <summary>
        /// Full name
        /// </summary>
        public string IndmSignerFullName { get; set; }

        /// <summary>
        /// Foreign key for the signer.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmSignerId { get; set; }

        /// <summary>
        /// Foreign key for attachment.
        /// </summary>
        [CompareIgnore]
        [Relationship("IndmAttachment", "IndmSignatures")]
        [ExportIgnore(true)]
        public string IndmAttachmentId { get; set; }

        /// <summary>
        /// IndmAttachment
        /// </summary>
        [CompareIgnore]
        [JsonIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public IndmAttachment IndmAttachment { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Version to enable optimistic concurrency.
        /// </summary>
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// Created At.
        /// </summary>
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Updated At.
        /// </summary>
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Deleted flag.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// Add Navigation rules
        /// </summary>
        /// <inheritdoc />
        public ICollection<NavigationRule> GetChildItems()
        {
            // A signature has no children to navigate to, so null is returned; callers must handle
            // null here.
            return null;
        }

        /// <inheritdoc />
        public ICollection<NavigationRule> GetParent()
        {
            // A signature's only parent is the attachment it belongs to, found through
            // IndmAttachmentId, which matches the relationship declared on that key.
            return new[] { new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), true) };
        }

        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
