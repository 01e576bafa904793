/*
 * Defines a file attachment record in the "Confirmation" schema, with a file URI, note, creator,
 * category, attachment type, usage type and a soft-delete flag. An attachment can hang under a
 * cost, object, order item, material, checklist item or resource allocation. Each of these links
 * is a string key, marked with a Relationship attribute that names the parent's IndmDocuments
 * collection, plus a navigation property kept out of JSON, comparison and export. GetParent lists
 * these links for navigation. GetChildItems makes signatures the attachment's only children.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules, IExportDelete
    {
        /// <summary>
        /// Starts the strings as empty rather than null, the type as Template, the usage as
        /// External and the record as not deleted; IndmCategory, IndmCategoryId and every parent
        /// key stay null until set.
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
       
        public GedmLocalReference IndmCategory { get; set; }
        public string IndmCreatorId { get; set; }
        public string IndmFileURI { get; set; }
        /// <summary>
        /// NotMapped keeps this flag out of the mapped columns, and CompareIgnore and
        /// RepositoryIgnore also exclude it. When the JSON is written or read, the value passes
        /// through NullableBooleanConverter, which is given false as its argument.
        /// </summary>
        [CompareIgnore]
        [RepositoryIgnore]
        [NotMapped]
        [JsonConverter(typeof(NullableBooleanConverter), false)]
        public bool IndmIsDeleted { get; set; }
        public string IndmNote { get; set; }
        /// <summary>
        /// StringEnumConverter writes the enum member's name instead of its numeric value, so
        /// renaming a member of IndmAttachmentType changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// The Relationship attribute pairs this key with the IndmConfirmationCost property and
        /// with the cost's IndmDocuments collection. The key itself is excluded from comparison and
        /// export.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationCostId { get; set; }
        
        /// <summary>
        /// JsonIgnore stops serialization from following this link back to the parent, whose
        /// IndmDocuments collection is named as the inverse of this relationship.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }
        
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }
        
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// One key serves both kinds of order item. GetParent maps it to both
        /// IsdmConfirmationProjectOrderItem and IsdmConfirmationServiceOrderItem, so the key alone
        /// does not tell which kind the parent is.
        /// </summary>
        [Relationship(nameof(IndmConfirmationOrderItem), nameof(IndmConfirmationOrderItem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationOrderItemId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        [Relationship(nameof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationMaterialId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Like the order item key, this key is mapped in GetParent to both the project and the
        /// service resource allocation types.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// IndmCategory (a GedmLocalReference) is what gets compared and exported. This raw key
        /// carries a Reference to IsdmConfigurationFileCategory and is excluded from both.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        [Reference(typeof(IsdmConfigurationFileCategory))]
        public string IndmCategoryId { get; set; }

        /// <summary>
        /// Starts as an empty list, so signatures can be added to a new attachment without a null
        /// check.
        /// </summary>
        [CompareIgnore]
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        /// <summary>
        /// The key "IndmAttachmentId" is written as a string literal, not nameof, so the compiler
        /// will not catch a rename of that property on IndmSignature.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            NavigationRule[] childs = new NavigationRule[]
            {
                new NavigationRule(typeof(IndmSignature), "IndmAttachmentId", true)
            };

            return childs;
        }

        /// <summary>
        /// Returns eight rules, each giving the parent type, the key property on this class, the
        /// child type and true. Order items and resource allocations each appear twice, once for
        /// the project type and once for the service type, and each pair shares one key property.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem),nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem),nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationCost),nameof(IndmConfirmationCostId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterialId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true),
                
               };
        }
    }
}
