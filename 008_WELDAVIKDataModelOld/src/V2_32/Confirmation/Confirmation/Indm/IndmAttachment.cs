/*
 * Describes a confirmation attachment, such as a file reference with a note, a creator id and type
 * enums, that can hang under several kinds of confirmation records. Each possible parent appears
 * twice: as a string id property and as a navigation property kept out of JSON, comparison and
 * export. GetParent maps those ids back to the parent types, and GetChildItems points down to
 * signatures. Together the two methods describe the attachment's place in the confirmation tree
 * for code that walks it by type and property name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmAttachment : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Text fields start as empty strings rather than null, and the enums start at Template and
        /// External, so a new attachment carries those values until they are set.
        /// </summary>
        public IndmAttachment()
        {
            this.IndmCreatorId = string.Empty;
            this.IndmFileURI = string.Empty;
            this.IndmNote = string.Empty;
            this.IndmType = IndmAttachmentType.Template;
            this.IndmUsageType = IndmAttachmentUsageType.External;
        }

        /// <summary>
        /// Starts as an empty list so signatures can be added without a null check; the signatures
        /// link back through their IndmAttachmentId, as GetChildItems states.
        /// </summary>
        public virtual ICollection<IndmSignature> IndmSignatures { get; set; } = new List<IndmSignature>();

        // LOCAL REFERENCE
        public GedmLocalReference IndmCategory { get; set; }
        public String IndmCreatorId { get; set; }
        public String IndmFileURI { get; set; }
        public String IndmNote { get; set; }
        /// <summary>
        /// StringEnumConverter writes the enum member name instead of its number, so renaming a
        /// member changes the JSON and stops older JSON from reading back.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        // POLIMORHIC
        [Relationship("IndmConfirmationCost", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IndmConfirmationCostId { get; set; }

        // POLIMORHIC
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationCost IndmConfirmationCost { get; set; }

        // POLIMORHIC
        [Relationship("IndmConfirmationObject", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IndmConfirmationObjectId { get; set; }

        // POLIMORHIC
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationObject IndmConfirmationObject { get; set; }

        // POLIMORHIC
        [Relationship("IndmConfirmationOrderItem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IndmConfirmationOrderItemId { get; set; }

        // POLIMORHIC        
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationOrderItem IndmConfirmationOrderItem { get; set; }

        // POLIMORHIC
        [Relationship("IndmConfirmationMaterial", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IndmConfirmationMaterialId { get; set; }

        // POLIMORHIC
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationMaterial IndmConfirmationMaterial { get; set; }

        // POLIMORHIC
        [Relationship("IndmConfirmationChecklistItem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IndmConfirmationChecklistItemId { get; set; }

        // POLIMORHIC
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationChecklistItem IndmConfirmationChecklistItem { get; set; }

        // POLIMORHIC
        [Relationship("IndmConfirmationResourceAllocation", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IndmConfirmationResourceAllocationId { get; set; }

        // POLIMORHIC
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Id counterpart of IndmCategory. Unlike the parent ids, it has no Relationship attribute,
        /// but it is still kept out of comparison and export.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        // POLIMORHIC
        public String IndmCategoryId { get; set; }

        /// <summary>
        /// A single rule that finds signatures by their IndmAttachmentId; each call builds a new
        /// array.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmSignature), "IndmAttachmentId", true)
            };
        }

        /// <summary>
        /// Eight rules over six id properties. IndmConfirmationOrderItemId serves both the project
        /// and the service order item, and IndmConfirmationResourceAllocationId serves both
        /// resource allocation types, so one stored id can resolve to either subclass. A new
        /// subclass of either base needs its own rule here.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IndmConfirmationOrderItemId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IndmConfirmationOrderItemId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationCostId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationObject), "IndmConfirmationObjectId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmConfirmationMaterialId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmConfirmationChecklistItemId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmAttachment), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmConfirmationResourceAllocationId", typeof(IndmAttachment), true)
            };
        }
    }
}
