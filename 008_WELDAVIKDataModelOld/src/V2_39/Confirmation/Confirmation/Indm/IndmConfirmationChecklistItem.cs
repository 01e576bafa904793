/*
 * Models one confirmation checklist entry under the Confirmation schema. It holds the entry's
 * header text, input type, completion and mandatory flags, sort position and usage type, and links
 * to a resource allocation by id. It owns pick-list values and attached documents. GetChildItems
 * and GetParent describe its place in the navigation graph: pick lists and attachments point down
 * to it through IndmConfirmationChecklistItemId, and it points up to a project or service resource
 * allocation through IndmActualResourceAllocationId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// A new item starts with an empty header, Boolean input, not done, not mandatory, sort
        /// position 0 and External usage, while IndmIsAccomplished is left null.
        /// </summary>
        public IndmConfirmationChecklistItem()
        {
            IndmHeaderLine = string.Empty;
            IndmInputType = IndmChecklistItemType.Boolean;
            IndmIsDone = false;
            IndmIsMandatory = false;
            IndmSortSequence = 0;
            IndmUsageType = IndmUsageType.External;
        }

        public string IndmHeaderLine { get; set; }
        
        /// <summary>
        /// StringEnumConverter writes the input type to JSON by its enum name rather than its
        /// number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }
        /// <summary>
        /// Nullable, so "not yet answered" (null) stays distinct from an explicit false.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }
        public bool IndmIsDone { get; set; }
        public bool IndmIsMandatory { get; set; }
        public string IndmNote { get; set; }
        public string IndmRemark { get; set; }
        public int IndmSortSequence { get; set; }
        
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }
        public string IndmVolumeUnitLiteral { get; set; }
        public string IndmGroupId { get; set; }
        public string IndmGroupDescription { get; set; }
        /// <summary>
        /// The stored link to the owning allocation; the Relationship attribute pairs it with the
        /// allocation's IndmChecklist collection.
        /// </summary>
        [ExportIgnore]
        [CompareIgnore]
        [Relationship("IndmConfirmationResourceAllocation", "IndmChecklist")]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the allocation object out of JSON, so only the id at the property above
        /// is serialised.
        /// </summary>
        [NavigationIgnore(true)]
        [JsonIgnore]
        [ExportIgnore]
        [CompareIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Starts as an empty list so items can be added without a null check, though an assigned
        /// or deserialised null still replaces it.
        /// </summary>
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();

        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Each call builds a new array; both child types find their parent item through the same
        /// IndmConfirmationChecklistItemId key.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() => new NavigationRule[]
        {
            new NavigationRule(typeof(IndmConfirmationChecklistPickList), "IndmConfirmationChecklistItemId", true),
            new NavigationRule(typeof(IndmAttachment), "IndmConfirmationChecklistItemId", true)
        };

        /// <summary>
        /// The same foreign key resolves to either a project or a service allocation, so both
        /// parent types are listed.
        /// </summary>
        public ICollection<NavigationRule> GetParent() => new NavigationRule[]
        {
            new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationChecklistItem), true),
            new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationChecklistItem), true)
        };
    }
}
