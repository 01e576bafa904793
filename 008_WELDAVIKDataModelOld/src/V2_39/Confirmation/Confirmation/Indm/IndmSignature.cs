/*
 * Records a signature: the date, the signer as a reference and an id, and the signer's full name,
 * tied to an attachment through IndmAttachmentId, which matches IndmAttachment.IndmSignatures. It
 * implements IData directly instead of deriving from GedmResource, so it declares its own Id
 * (serialized as "id"), Version, CreatedAt, UpdatedAt and Deleted fields and the client and tenant
 * id fields. IndmSignerId carries two Reference attributes, so it may point at either a
 * configuration contact or an employee resource. The navigation rules give it no children and a
 * single parent, the attachment.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Objekt podpisu.
    /// </summary>
    [Schema("Confirmation")]
    public class IndmSignature : IData, IExportReference, INavigationRules
    {
        /// <summary>
        /// IndmSignature 
        /// </summary>
        public IndmSignature()
        {
            // The date is non-nullable, so it starts at default(DateTimeOffset), the minimum value
            // with a zero offset, until a real signing time is assigned.
            IndmSignatureDate = default(DateTimeOffset);
            // Starting with an empty string means reading the name before it is assigned gives ""
            // rather than null.
            IndmSignerFullName = string.Empty;
        }

        /// <summary>
        /// Datum podpisu
        /// </summary>
        public DateTimeOffset IndmSignatureDate { get; set; }

        /// <summary>
        /// Signer
        /// </summary>
        public GedmLocalReference IndmSigner { get; set; }

        /// <summary>
        /// Celé jméno podepisujícího. 
        /// </summary>
        public string IndmSignerFullName { get; set; }

        /// <summary>
        /// Signer Id
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationContact))]
        [Reference(typeof(IsdmConfigurationEmployeeResource))]
        public string IndmSignerId { get; set; }

        /// <summary>
        /// Attachment Id
        /// </summary>
        [Relationship("IndmAttachment", "IndmSignatures")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmAttachmentId { get; set; }

        /// <summary>
        /// Přiloha Isdm
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmAttachment IndmAttachment { get; set; }

        /// <summary>
        /// Unikátní identifikátor.
        /// </summary>
        [JsonProperty("id")]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public string Id { get; set; }

        /// <summary>
        /// Verze záznamu
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public byte[] Version { get; set; }

        /// <summary>
        /// Created at
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [NavigationIgnore(true)]
        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Updated at
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// Is deleted
        /// </summary>
        [ExportIgnore(true)]
        public bool Deleted { get; set; }

        /// <summary>
        /// Configure navigation items for childs
        /// </summary>
        /// <returns></returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // A signature has no child records, and null is returned here rather than an empty
            // array, so any caller has to check for null before enumerating.
            return null;
        }

        /// <summary>
        /// Configure navigation items for parrents
        /// </summary>
        /// <returns></returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The only parent rule points to the attachment type through IndmAttachmentId, with
            // IndmSignature given as the child type.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachmentId), typeof(IndmSignature), true)
            };
        }

        /// <summary>
        /// These members carry no attributes, unlike the bookkeeping fields above, which are marked
        /// with compare, export or navigation ignore attributes.
        /// </summary>
        public bool IndmInValidRecord { get; set; }
        /// <summary>
        /// The external and internal client and tenant ids are plain strings with no Reference
        /// attribute.
        /// </summary>
        public string GedmClientIdExternal { get; set; }
        public string GedmClientTenantIdExternal { get; set; }
        public string GedmClientIdInternal { get; set; }
        public string GedmClientTenantIdInternal { get; set; }
    }
}
