/*
 * Describes an attachment that can belong to a cost, object, order item, material, checklist item
 * or resource allocation confirmation. Each link is a string Id field paired with a navigation
 * object that is marked JsonIgnore. GetParent returns one rule for each possible owner type, keyed
 * by the matching Id field on this class. GetChildItems points down to IndmSignature records, and
 * the signatures also travel in the IndmSignatures collection. Because the rule lists refer to
 * these properties by name, renaming an Id field means updating every rule that mentions it,
 * including those in the order item and resource allocation classes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// DocumentOrSketchVideo
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// IndmAttachment category.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }

        /// <summary>
        /// IndmAttachment creator ID.
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// IndmAttachment file URI.
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// IndmAttachment note.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// IndmAttachment type.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// IndmAttachment usage type.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Starts the three strings as empty rather than null and chooses Template and External as
        /// the enum defaults, so a new attachment already has a value in each of these fields.
        /// </summary>
        public IndmAttachment()
        {
            this.IndmCreatorId = string.Empty;
            this.IndmFileURI = string.Empty;
            this.IndmNote = string.Empty;
            // The StringEnumConverter on the property writes this default to JSON as the name
            // Template, not as a number.
            this.IndmType = IndmAttachmentType.Template;
            this.IndmUsageType = IndmAttachmentUsageType.External;
        }

        /// <summary>
        /// Cost confirmation id.
        /// </summary>
        [Relationship(nameof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationCostId { get; set; }

        /// <summary>
        /// Navigation object for IndmConfirmationCostId. JsonIgnore keeps it out of JSON, so only
        /// the Id string is serialized. The Relationship attribute on the Id names this property
        /// and the IndmDocuments collection on the cost side.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }

        /// <summary>
        /// Object confirmation id (Equipment, Asset, Compoenent, Location).
        /// </summary>
        [Relationship(nameof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }

        /// <summary>
        /// Uses the same pairing as the cost link: JSON carries only IndmConfirmationObjectId, and
        /// the object's IndmDocuments collection is the other end named by the Relationship
        /// attribute.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Order item confirmation id (from Isdm).
        /// </summary>
        [Relationship(nameof(IndmConfirmationOrderItem), nameof(IndmConfirmationOrderItem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationOrderItemId { get; set; }

        /// <summary>
        /// Typed as the base IndmConfirmationOrderItem, so one Id field serves both project and
        /// service order items; GetParent lists both subtypes against IndmConfirmationOrderItemId.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        /// <summary>
        /// Material confirmation id.
        /// </summary>
        [Relationship(nameof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationMaterialId { get; set; }

        /// <summary>
        /// Material owner; because of JsonIgnore it reaches JSON only through
        /// IndmConfirmationMaterialId.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        /// <summary>
        /// Checklist item confirmation id.
        /// </summary>
        [Relationship(nameof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }

        /// <summary>
        /// Checklist item owner; like the other owners, it reaches JSON only through its Id field.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Resource allocation confirmation id.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Typed as the base resource allocation, so IndmConfirmationResourceAllocationId can point
        /// to either a project or a service allocation, as the last two GetParent rules show.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Starts as an empty list, so signatures can be added without a null check. Unlike the
        /// owner links it has no JsonIgnore, so signatures are serialized nested inside the
        /// attachment.
        /// </summary>
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        /// <summary>
        /// IndmAttachment category ID.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmCategoryId { get; set; }

        /// <summary>
        /// Builds a new one-element array on every call. The key is the literal IndmAttachmentId
        /// rather than a nameof expression, so renaming that property on the signature side
        /// requires editing this string as well.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => new[]{
            new NavigationRule(typeof(IndmSignature), "IndmAttachmentId", true) // childs of attachment
        };

        public ICollection<NavigationRule> GetParent()
        {
            // Each rule pairs a possible owner type with the Id field on this class that points to
            // it, and uses nameof so renames here carry through. Order item and resource
            // allocation each appear twice, once for the project subtype and once for the service
            // subtype, and both entries share one Id field.
            return new[]{new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true), // parent is order item confirmation
                 new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IndmConfirmationOrderItemId), typeof(IndmAttachment), true), //confirmation of service
                 new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCostId), typeof(IndmAttachment), true), //confirmation of cost
                 new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObjectId), typeof(IndmAttachment), true), //confirmation of object
                 new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterialId), typeof(IndmAttachment), true), //confirmation of material
                 new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItemId), typeof(IndmAttachment), true), //confirmation of checklist item
                 new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true), //confirmation of project resource
                 new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true) //confirmation of service resource
            };
        }
    }
}
