/*
 * Models one checklist entry recorded against a resource allocation in the confirmation schema,
 * with its pick-list options and attached documents held in two collections. The constructor sets
 * defaults so that a new item is an optional, not-done Boolean check with an empty header line,
 * external usage and sort position 0. GetChildItems and GetParent describe the links used for
 * navigation. Children are found through the item id stored on each pick-list entry and
 * attachment. The parent is reached through this item's own IndmActualResourceAllocationId,
 * checked against both the project and the service allocation types.
 */
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Both collections start as empty lists, so a new item can be added to without a null
        /// check. Pick-list entries point back here through IndmConfirmationChecklistItemId.
        /// </summary>
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();
        public IndmConfirmationChecklistItem()
        {
            this.IndmHeaderLine = string.Empty;
            this.IndmInputType = IndmChecklistItemType.Boolean;
            this.IndmIsDone = false;
            this.IndmIsMandatory = false;
            this.IndmSortSequence = 0;
            this.IndmUsageType = IndmUsageType.External;
        }

        public string IndmHeaderLine { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }
        /// <summary>
        /// Unlike IndmIsDone, this flag is nullable and the constructor does not set it, so it
        /// stays null until a value is given and null can be told apart from false.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }
        public bool IndmIsDone { get; set; }
        public bool IndmIsMandatory { get; set; }
        /// <summary>
        /// The constructor leaves IndmNote null, while IndmHeaderLine starts as an empty string.
        /// </summary>
        public string IndmNote { get; set; }
        public int IndmSortSequence { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }
        public string IndmVolumeUnitLiteral { get; set; }
        public string IndmGroupId { get; set; }
        public string IndmGroupDescription { get; set; }
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmChecklist))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId)),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId))
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem)),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem))
            };
        }
    }
}
