/*
 * Models an attachment record in the Confirmation schema that can hang off one of several
 * confirmation records: cost, object, order item, material, checklist item or resource allocation.
 * Each possible owner has a nullable id plus a navigation property that JSON skips. The
 * constructor fills the text fields with empty strings and picks Template and External as the type
 * defaults. GetChildItems and GetParent describe the links for navigation: signatures point back
 * through IndmAttachmentId, and each possible owner is listed with the key on this class that
 * refers to it.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using JsonProperties = Newtonsoft.Json;
using Converters = Newtonsoft.Json.Converters;
using Repository = WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// These defaults are set before a caller or deserializer assigns anything. IndmFileURI and
        /// IndmNote are declared nullable, so they start empty but a later assignment can still set
        /// them to null.
        /// </summary>
        public IndmAttachment() : base()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
            IndmIsDeleted = false;
        }

        public GedmLocalReference? IndmCategory { get; set; }

        public string IndmCreatorId { get; set; }

        public string? IndmFileURI { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework model, so it has no column and
        /// lives only in memory or in JSON. NullableBooleanConverter is given false as its argument
        /// when reading it.
        /// </summary>
        [JsonProperties.JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [Repository.RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        public string? IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes the member name instead of its number, so renaming an
        /// IndmAttachmentType member changes the JSON text that older data must match.
        /// </summary>
        [JsonProperties.JsonConverter(typeof(Converters.StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonProperties.JsonConverter(typeof(Converters.StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        #region Relationships

        /// <summary>
        /// Each owner link is a pair. The nullable id is tied by the Relationship attribute to the
        /// owner's IndmDocuments collection, and the navigation property is JSON-ignored, so only
        /// the id travels in serialized form.
        /// </summary>
        [Relationship("IndmConfirmationCost", "IndmDocuments")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmConfirmationCostId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationCost? IndmConfirmationCost { get; set; }

        [Relationship("IndmConfirmationObject", "IndmDocuments")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmConfirmationObjectId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationObject? IndmConfirmationObject { get; set; }

        /// <summary>
        /// GetParent pairs this one key with two owner types, the project and the service order
        /// item, so the same id serves either kind of order item.
        /// </summary>
        [Relationship("IndmConfirmationOrderItem", "IndmDocuments")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmConfirmationOrderItemId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationOrderItem? IndmConfirmationOrderItem { get; set; }

        [Relationship("IndmConfirmationMaterial", "IndmDocuments")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmConfirmationMaterialId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationMaterial? IndmConfirmationMaterial { get; set; }

        [Relationship("IndmConfirmationChecklistItem", "IndmDocuments")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmConfirmationChecklistItemId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationChecklistItem? IndmConfirmationChecklistItem { get; set; }

        [Relationship("IndmConfirmationResourceAllocation", "IndmDocuments")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmConfirmationResourceAllocationId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationResourceAllocation? IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// This starts as an empty list, so signatures can be added without a null check. Each
        /// IndmSignature points back through IndmAttachmentId, as GetChildItems declares.
        /// </summary>
        [CompareIgnore]
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        /// <summary>
        /// This refers to an IsdmConfigurationFileCategory by id. Unlike the owner ids it has no
        /// Relationship attribute and is absent from GetParent, so navigation does not treat the
        /// category as a parent.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationFileCategory))]
        public string? IndmCategoryId { get; set; }

        #endregion Relationships

        public ICollection<NavigationRule> GetChildItems()
        {
            // A new array is built on each call. As an ICollection it has a fixed size, so calling
            // Add on the result throws.
            return new[]
              {
                new NavigationRule(typeof(IndmSignature), nameof(IndmSignature.IndmAttachmentId))
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // There are eight rules for six keys. The order item id and the resource allocation id
            // each appear twice, once for the project type and once for the service type, and
            // every rule passes IndmAttachment as the third argument.
            return new[]
             {
                new NavigationRule(typeof(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment)),
                new NavigationRule(typeof(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment)),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCostId), typeof(IndmAttachment)),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmAttachment)),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterialId), typeof(IndmAttachment)),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmAttachment)),
                new NavigationRule(typeof(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment)),
                new NavigationRule(typeof(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment))
            };
        }
    }
}
