/*
 * Stores an attachment record (file URI, note, creator, category and two enum kinds) that can sit
 * under any of six confirmation owners. Each owner is kept as a string Id paired with a navigation
 * object. GetChildItems and GetParent each build a new NavigationRule array per call. Those arrays
 * tie the attachment to its signatures below and to its possible owners above. The project and
 * service variants of order items share one Id property here, and so do the two resource
 * allocation variants, so the parent rules list both variants against the same key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference
    {
        /// <summary>
        /// The category is kept twice: as this local reference object and as the plain
        /// IndmCategoryId string further down.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }

        public string IndmCreatorId { get; set; }

        public string IndmFileURI { get; set; }
        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter makes Newtonsoft write and read both enum properties by member name
        /// instead of by numeric value.
        /// </summary>
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Starts as an empty list, so a new attachment never has a null signature collection;
        /// these signatures are the children named in GetChildItems.
        /// </summary>
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        /// <summary>
        /// Sets the three strings to empty rather than null and picks Template and External
        /// explicitly, so a new attachment serializes with these values instead of nulls or
        /// whatever the enums default to.
        /// </summary>
        public IndmAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }


        /// <summary>
        /// Each owner follows the same pattern. A string Id whose Relationship names the owner type
        /// and its IndmDocuments collection is left out of compare and export. It is followed by a
        /// navigation object that Newtonsoft skips, so the JSON carries only the Id.
        /// </summary>
        [Relationship("IndmConfirmationCost", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationCostId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }

        [Relationship("IndmConfirmationObject", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationObjectId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        /// <summary>
        /// Holds the Id of either a project or a service order item, since both derive from
        /// IndmConfirmationOrderItem; GetParent lists both subclasses against this one key.
        /// </summary>
        [Relationship("IndmConfirmationOrderItem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationOrderItemId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        [Relationship("IndmConfirmationMaterial", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationMaterialId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        [Relationship("IndmConfirmationChecklistItem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationChecklistItemId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        /// <summary>
        /// Shared in the same way as the order item Id: both project and service resource
        /// allocations are listed against this key in GetParent.
        /// </summary>
        [Relationship("IndmConfirmationResourceAllocation", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }


        /// <summary>
        /// Plain-string form of the category link, excluded from comparison and export like the
        /// owner Ids.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmCategoryId { get; set; }



        /// <summary>
        /// Signatures point back at this attachment through their IndmAttachmentId property.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmSignature), nameof(IndmSignature.IndmAttachmentId), true)
            };
        }
        /// <summary>
        /// Eight rules cover six Id properties, because two of the keys serve both a project and a
        /// service subclass; each rule names IndmAttachment as the type that holds the key.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IndmAttachment.IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IndmAttachment.IndmConfirmationOrderItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmAttachment.IndmConfirmationCostId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmAttachment.IndmConfirmationObjectId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmAttachment.IndmConfirmationMaterialId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmAttachment.IndmConfirmationChecklistItemId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmAttachment.IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmAttachment.IndmConfirmationResourceAllocationId), typeof(IndmAttachment), true)
            };
        }
    }
}
