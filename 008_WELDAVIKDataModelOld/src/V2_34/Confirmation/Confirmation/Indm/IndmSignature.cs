/*
 * A signature record stored under an attachment, holding the signing time, a reference to the
 * signer, and the signer's full name kept as text next to that reference. It implements IData
 * directly, with its own id, version, timestamps and deleted flag, instead of inheriting them. It
 * links to its IndmAttachment through a string id with a Relationship to the attachment's
 * IndmSignatures, and through a JsonIgnore'd back-reference. For export it declares no children
 * and one parent rule pointing at IndmAttachment.
 */
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Uses the short form of the schema attribute name; it is the same attribute as
    /// SchemaAttribute used elsewhere.
    /// </summary>
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference
    {
        /// <summary>
        /// Sets non-null defaults so that a new signature never holds a null name.
        /// </summary>
        public IndmSignature()
        {
            // This is the default DateTimeOffset value, not the current time, so a caller must set
            // the real signing time.
            IndmSignatureDate = new DateTimeOffset();
            // An empty name rather than null until the signer is known.
            IndmSignerFullName = string.Empty;
        }
        #region IData implementation

        /// <summary>
        /// Serialized under the lowercase JSON name "id".
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Version is a byte array and carries no default, so it stays null until it is set from
        /// storage.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// Nullable, so null means the creation time has not been recorded.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Nullable in the same way as CreatedAt.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [NavigationIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Unlike the other IData members, Deleted is still compared and navigated; it is only
        /// excluded from export.
        /// </summary>
        [ExportIgnore]
        public bool Deleted { get; set; }

        #endregion

        #region IExportReference implementation

        /// <summary>
        /// Returns null rather than an empty collection, so callers must treat null as no child
        /// rules.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => null;

        /// <summary>
        /// A single rule: the parent is IndmAttachment, reached through IndmAttachmentId as a
        /// collection, which matches the Relationship on that id.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new[]
        {
            new NavigationRule(typeof(IndmAttachment), "IndmAttachmentId", typeof(IndmSignature), isCollection: true)
        };

        #endregion
        /// <summary>
        /// Not nullable, so an unset signature holds the default value from the constructor rather
        /// than null.
        /// </summary>
        public DateTimeOffset IndmSignatureDate { get; set; }

        /// <summary>
        /// Navigation to the signer, with its id held separately in IndmSignerId.
        /// </summary>
        public Generic.GedmLocalReference IndmSigner { get; set; }

        /// <summary>
        /// Stored as plain text next to IndmSigner, so it does not change when the signer reference
        /// changes.
        /// </summary>
        public string IndmSignerFullName { get; set; }

        /// <summary>
        /// Id counterpart of IndmSigner.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IndmSignerId { get; set; }

        /// <summary>
        /// Foreign key to the attachment. The second Relationship argument must match the
        /// IndmSignatures property name on IndmAttachment.
        /// </summary>
        [Relationship("IndmAttachment","IndmSignatures")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmAttachmentId { get; set; }

        /// <summary>
        /// Back-reference to the attachment, kept out of JSON so that an attachment serialized with
        /// its signatures does not repeat itself.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmAttachment IndmAttachment { get; set; }

        /// <summary>
        /// Plain flag with no default set in the constructor, so it starts false.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        /// <summary>
        /// This and the following three client id strings have no defaults and stay null until
        /// assigned.
        /// </summary>
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
