/*
 * Describes an attached document record in the Confirmation schema and how it links to the records
 * that own it. Each possible owner (a cost, confirmation object, order item, material, checklist
 * item or resource allocation) is held as a string id whose Relationship attribute names the
 * owner's IndmDocuments collection. The matching navigation object is kept out of JSON, export,
 * comparison and navigation, so only the id travels. GetParent turns those ids into navigation
 * rules, mapping the order item id and the resource allocation id each to both a project and a
 * service type, so eight rules cover six ids. For example, a set
 * IndmConfirmationResourceAllocationId can resolve through either
 * IsdmConfirmationProjectResourceAllocation or IsdmConfirmationServiceResourceAllocation.
 * GetChildItems points the other way, to signatures that carry this attachment's id in
 * IndmAttachmentId.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Anhang (Dokument)
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <inheritdoc />
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        /// <summary>
        /// Gives a new attachment non-null text fields and fixed enum defaults. The category
        /// reference, IndmCategoryId and every owner id stay null until a caller or the
        /// deserializer sets one, so a fresh instance has no parent under any of the GetParent
        /// rules.
        /// </summary>
        public IndmAttachment()
        {
            // Creator, file URI and note start as empty strings, so code reading them on a fresh
            // instance gets an empty string rather than null. The setters are public, so null can
            // still be assigned later.
            IndmCreatorId = string.Empty;
            // The file URI is only given a starting value here; nothing in this class checks its
            // form, so an empty string is an accepted state for a new record.
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            // A new attachment counts as a Template for External use unless changed. Both enums
            // are written with StringEnumConverter, so these defaults appear in JSON as the member
            // names Template and External rather than as numbers.
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
            // The deleted flag starts false. Because it is NotMapped it is not a database column,
            // and CompareIgnore keeps it out of comparisons. It therefore carries state only in
            // memory and through JSON, where NullableBooleanConverter reads and writes it.
            IndmIsDeleted = false;
        }


        /// <summary>
        /// Gets or sets IndmCategory.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }

        /// <summary>
        /// Gets or sets IndmCreatorId.
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// Gets or sets IndmFileURI.
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// Gets or sets IndmIsDeleted.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore, RepositoryIgnore, NotMapped]
        public bool IndmIsDeleted { get; set; }

        /// <summary>
        /// Gets or sets IndmNote.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets IndmType.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// Gets or sets IndmUsageType.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationCostId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), "IndmDocuments")]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationCostId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationCost.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationObjectId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), "IndmDocuments")]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationObjectId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationObject.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationOrderItemId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationOrderItem), "IndmDocuments")]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationOrderItemId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationOrderItem.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationMaterialId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationMaterial), "IndmDocuments")]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationMaterialId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationMaterial.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationChecklistItemId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), "IndmDocuments")]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationChecklistItem.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Gets or sets IndmConfirmationResourceAllocationId.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmDocuments")]
        [CompareIgnore, ExportIgnore]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Gets or sets the IndmConfirmationResourceAllocation.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Gets or sets IndmCategoryId.
        /// </summary>
        [CompareIgnore, ExportIgnore]
        public string IndmCategoryId { get; set; }

        /// <inheritdoc />
        public ICollection<NavigationRule> GetChildItems() =>
            new[]
            {
                new NavigationRule(typeof(IndmSignature), nameof(IndmSignature.IndmAttachmentId), true),
            };

        /// <inheritdoc />
        public ICollection<NavigationRule> GetParent() =>
            new[]
            {
                new NavigationRule(
                    typeof(IsdmConfirmationProjectOrderItem),
                    nameof(IndmConfirmationOrderItemId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IsdmConfirmationServiceOrderItem),
                    nameof(IndmConfirmationOrderItemId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IndmConfirmationCost),
                    nameof(IndmConfirmationCostId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IndmConfirmationObject),
                    nameof(IndmConfirmationObjectId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IndmConfirmationMaterial),
                    nameof(IndmConfirmationMaterialId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IndmConfirmationChecklistItem),
                    nameof(IndmConfirmationChecklistItemId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmConfirmationResourceAllocationId),
                    typeof(IndmAttachment),
                    true),
                new NavigationRule(
                    typeof(IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmConfirmationResourceAllocationId),
                    typeof(IndmAttachment),
                    true),
            };
    }
}
