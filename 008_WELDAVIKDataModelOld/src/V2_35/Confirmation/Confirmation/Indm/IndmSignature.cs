/*
 * A signature attached to an IndmAttachment, holding the signing time, a signer reference with the
 * signer's name as text, and the attachment key. It implements IData directly instead of deriving
 * from GedmResource. It therefore declares its own Id, Version, timestamps, Deleted flag and
 * client id fields. GetParent points navigation back to the attachment.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// default(DateTimeOffset) is the minimum date at offset zero, so an unsigned record holds
        /// that value rather than null. The signer name starts empty.
        /// </summary>
        public IndmSignature()
        {
            IndmSignatureDate = default(DateTimeOffset);
            IndmSignerFullName = string.Empty;
        }

        public DateTimeOffset IndmSignatureDate { get; set; }

        #region References

        public GedmLocalReference IndmSigner { get; set; }

        /// <summary>
        /// Kept as plain text beside IndmSigner, so the name can be read without resolving the
        /// reference.
        /// </summary>
        public string IndmSignerFullName { get; set; }

        #endregion References

        #region References

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmSignerId { get; set; }

        [Relationship(nameof(IndmAttachment), nameof(IndmAttachment.IndmSignatures))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmAttachmentId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmAttachment IndmAttachment { get; set; }

        /// <summary>
        /// Newtonsoft reads and writes this property under the lower-case JSON name id.
        /// </summary>
        [JsonProperty(propertyName: "id")]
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

        /// <summary>
        /// Carries ExportIgnore but not CompareIgnore, unlike UpdatedAt above.
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        #endregion References

        #region Navigation rules

        /// <summary>
        /// Null, not an empty collection, because a signature declares no child rules.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// The single rule uses IndmAttachmentId with isCollection true, matching the
        /// IndmSignatures list named in the Relationship attribute above.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            //returns all Parent entities
            return new[] {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), isCollection: true),
            };
        }

        #endregion Navigation rules

        public bool IndmInValidRecord { get; set; }
        /// <summary>
        /// These client id fields carry no attributes, unlike the Id block above.
        /// </summary>
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
