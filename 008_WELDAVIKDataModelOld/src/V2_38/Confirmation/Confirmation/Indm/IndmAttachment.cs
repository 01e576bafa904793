/*
 * Models a document attached to confirmation records. It holds a file URI, a note, a creator id, a
 * category, two enum classifications and a set of signatures. Each possible owner has a nullable
 * id string paired with a navigation property left out of JSON, so a serialized attachment carries
 * only the owner ids. GetChildItems and GetParent return new NavigationRule arrays that describe
 * the signature children and the eight parent links. The order-item id and the resource-allocation
 * id each appear in two parent rules, one for the project type and one for the service type, so
 * one column can resolve to either.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// 重要文書
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Sets the strings to empty and the enums to Template and External, so these fields are
        /// never null in a new instance. IndmCategory and all owner ids stay null until assigned.
        /// </summary>
        public IndmAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;

            IndmIsDeleted = false;
        }

        /// <summary>
        /// Category as a local reference object, which the constructor leaves null. IndmCategoryId
        /// below holds a category id tagged with a Reference to IsdmConfigurationFileCategory.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }
        public string IndmCreatorId { get; set; }

        public string IndmFileURI { get; set; }

        /// <summary>
        /// NotMapped keeps this flag out of the Entity Framework model, so it exists only in memory
        /// and JSON. The converter is constructed with false as its argument.
        /// </summary>
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        public bool IndmIsDeleted { get; set; }

        public string IndmNote { get; set; }

        /// <summary>
        /// The Relationship attribute names the navigation property on this class and the inverse
        /// collection on the other side, here IndmConfirmationCost.IndmDocuments, which holds this
        /// attachment.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]
        public string? IndmConfirmationCostId { get; set; }

        /// <summary>
        /// JsonIgnore drops the loaded cost object from serialized output, so only
        /// IndmConfirmationCostId travels.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationCost? IndmConfirmationCost { get; set; }

        /// <summary>
        /// Uses the same id-plus-navigation pairing as the cost link, with
        /// IndmConfirmationObject.IndmDocuments as the inverse collection.
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationObjectId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationObject? IndmConfirmationObject { get; set; }

        /// <summary>
        /// Two GetParent rules read this id, so one value links to a project or a service order
        /// item depending on the rule's parent type.
        /// </summary>
        [Relationship(nameof(IndmConfirmationOrderItem), nameof(IndmConfirmationOrderItem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationOrderItemId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationOrderItem? IndmConfirmationOrderItem { get; set; }

        [Relationship(nameof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationMaterialId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationMaterial? IndmConfirmationMaterial { get; set; }

        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationChecklistItemId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationChecklistItem? IndmConfirmationChecklistItem { get; set; }


        /// <summary>
        /// Also shared by two GetParent rules, which resolve it against the project and the service
        /// resource allocation types.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation? IndmConfirmationResourceAllocation { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationFileCategory))]
        public string? IndmCategoryId { get; set; }

        /// <summary>
        /// StringEnumConverter reads and writes the enum by member name, so renaming a member
        /// changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
        /// <summary>
        /// Starts as an empty list, so signatures can be added without a null check. Each signature
        /// points back through IndmSignature.IndmAttachmentId.
        /// </summary>
        [CompareIgnore]
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();


        /// <summary>
        /// Returns a new one-rule array on each call: signatures are found by matching their
        /// IndmAttachmentId to this attachment.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {

            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(IndmSignature), nameof(IndmSignature.IndmAttachmentId))
            };
        }

        /// <summary>
        /// Each rule gives a parent type, the foreign-key property on this class, and this class as
        /// the child type. Eight rules cover six id properties because the order-item and
        /// resource-allocation ids each serve both a project and a service parent.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(Isdm.Project.IsdmConfirmationProjectOrderItem),
                    nameof(IndmAttachment.IndmConfirmationOrderItemId),
                    typeof(IndmAttachment)),
                new NavigationRule(
                    typeof(IsdmConfirmationServiceOrderItem),
                    nameof(IndmAttachment.IndmConfirmationOrderItemId),
                    typeof(IndmAttachment)),

                new NavigationRule(
                    typeof(IndmConfirmationCost),
                    nameof(IndmAttachment.IndmConfirmationCostId),
                    typeof(IndmAttachment)),
                new NavigationRule(
                    typeof(IndmConfirmationObject),
                    nameof(IndmAttachment.IndmConfirmationObjectId),
                    typeof(IndmAttachment)),
                new NavigationRule(
                    typeof(IndmConfirmationMaterial),
                    nameof(IndmAttachment.IndmConfirmationMaterialId),
                    typeof(IndmAttachment)),
                new NavigationRule(
                    typeof(IndmConfirmationChecklistItem),
                    nameof(IndmAttachment.IndmConfirmationChecklistItemId),
                    typeof(IndmAttachment)),
                new NavigationRule(
                    typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmAttachment.IndmConfirmationResourceAllocationId),
                    typeof(IndmAttachment)),
                new NavigationRule(
                    typeof(IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmAttachment.IndmConfirmationResourceAllocationId),
                    typeof(IndmAttachment))
            };
        }
    }
}
