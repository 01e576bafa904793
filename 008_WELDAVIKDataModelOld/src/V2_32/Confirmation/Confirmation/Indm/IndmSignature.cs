/*
 * Models a signature attached to an IndmAttachment. It implements IData directly instead of
 * inheriting a Gedm base, so it declares its own Id, Version, timestamps, Deleted flag and client
 * identifiers. Its navigation rules name the attachment as its only parent and declare no
 * children.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm {
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules {
        /// <summary>
        /// The signature date starts at the zero value of DateTimeOffset and the signer name as an
        /// empty string, not null.
        /// </summary>
        public IndmSignature() {
            IndmSignatureDate = default;
            IndmSignerFullName = string.Empty;
        }
        public System.DateTimeOffset IndmSignatureDate { get; set; }
        public GedmLocalReference IndmSigner { get; set; }
        public string IndmSignerFullName { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmSignerId { get; set; }

        /// <summary>
        /// Owner key, bound by nameof to IndmAttachment.IndmSignatures.
        /// </summary>
        [Relationship(nameof(IndmAttachment),nameof(IndmAttachment.IndmSignatures))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmAttachmentId { get; set; }

        /// <summary>
        /// Left out of Newtonsoft.Json output, so the attachment is referenced only by
        /// IndmAttachmentId.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [Newtonsoft.Json.JsonIgnore]
        public IndmAttachment IndmAttachment { get; set; }

        /// <summary>
        /// JsonProperty makes the serialized name lowercase "id".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        [NavigationIgnore(true)]
        public string Id { get; set; }
        /// <summary>
        /// Version is an opaque byte array.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public System.DateTimeOffset? CreatedAt { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public System.DateTimeOffset? UpdatedAt { get; set; }
        /// <summary>
        /// Deleted carries ExportIgnore but, unlike the timestamps, not CompareIgnore.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// Returns null rather than an empty collection, so callers must handle null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() {
            return null;
        }
        /// <summary>
        /// One rule: the parent is an IndmAttachment found through IndmAttachmentId.
        /// </summary>
        public ICollection<NavigationRule> GetParent() {
            return new NavigationRule[]{
                new NavigationRule(typeof(IndmAttachment),nameof(IndmAttachmentId),typeof(IndmSignature), true)
            };
        }

        /// <summary>
        /// The record-validity flag and the four Gedm client identifiers are plain properties with
        /// no attributes.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
