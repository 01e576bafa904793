/*
 * Describes a file attached to confirmation records, with a creator id, file URI, note, category
 * and two enum kinds, and signatures kept as children. The attachment can hang under any of six
 * parent kinds. For each one there is a string id carrying the link and a matching object property
 * kept out of JSON, comparison and export. GetChildItems and GetParent describe the same links as
 * NavigationRule lists. Each rule gives the related type, the name of the key property and, where
 * needed, the type that owns that key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Starts as an empty list, so a newly built attachment has no null collection. Per
        /// GetChildItems, signatures find their attachment through their own IndmAttachmentId.
        /// </summary>
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();
        /// <summary>
        /// Gives the text fields empty strings instead of null and picks enum defaults, so a
        /// freshly built attachment serializes with every scalar field present.
        /// </summary>
        public IndmAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            // These defaults apply only when the constructor runs. A deserializer that sets the
            // property afterwards overwrites them.
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        /// <summary>
        /// Object form of the category. Its id lives separately in IndmCategoryId further down.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }
        public string IndmCreatorId { get; set; }
        public string IndmFileURI { get; set; }
        public string IndmNote { get; set; }
        /// <summary>
        /// Newtonsoft's StringEnumConverter writes the enum member name rather than its number, so
        /// renaming an enum member changes the JSON produced.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Each parent link follows one pattern: a string key carrying a Relationship to the parent
        /// type and that parent's IndmDocuments collection, paired with an object property that is
        /// JsonIgnore'd. Only the key travels in JSON.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationCostId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this object out of Newtonsoft serialization, so a round trip through
        /// JSON restores the link only through IndmConfirmationCostId.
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
        /// One key serves both order item subtypes. GetParent lists
        /// IsdmConfirmationProjectOrderItem and IsdmConfirmationServiceOrderItem against this same
        /// IndmConfirmationOrderItemId.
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
        /// Shared the same way by the project and service resource allocation subtypes, both of
        /// which GetParent maps onto this key.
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
        /// Category key with CompareIgnore and ExportIgnore. Unlike the parent keys, it carries no
        /// Relationship attribute.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmCategoryId { get; set; }
        /// <summary>
        /// Builds a new one-element array on each call. Signatures are reached through the
        /// IndmAttachmentId property on IndmSignature, and isCollection marks that an attachment
        /// can have many of them.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(
                navigationType: typeof(IndmSignature),
                navigationPropertyName: nameof(IndmSignature.IndmAttachmentId),
                isCollection: true)
            };
        }

        /// <summary>
        /// Returns eight rules for six key properties, because two keys each serve two subtypes.
        /// For example, IndmConfirmationOrderItemId appears for both the project and the service
        /// order item. navigationPropertyType set to IndmAttachment marks that the named key sits
        /// on the attachment, not on the parent type.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectOrderItem),
                navigationPropertyName: nameof(IndmConfirmationOrderItemId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationServiceOrderItem),
                navigationPropertyName: nameof(IndmConfirmationOrderItemId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationCost),
                navigationPropertyName: nameof(IndmConfirmationCostId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationObject),
                navigationPropertyName: nameof(IndmConfirmationObjectId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationMaterial),
                navigationPropertyName: nameof(IndmConfirmationMaterialId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationChecklistItem),
                navigationPropertyName: nameof(IndmConfirmationChecklistItemId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectResourceAllocation),
                navigationPropertyName: nameof(IndmConfirmationResourceAllocationId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationServiceResourceAllocation),
                navigationPropertyName: nameof(IndmConfirmationResourceAllocationId),
                navigationPropertyType: typeof(IndmAttachment),
                isCollection: true)
            };
        }
    }
}
