/*
 * Models one checklist line under a confirmation resource allocation: header text, input type,
 * completion flags, sort order, usage type and grouping. Pick-list options and attached documents
 * are its child collections. GetChildItems links it down to pick-list rows and attachments.
 * GetParent links it up through IndmActualResourceAllocationId to either the project or the
 * service resource allocation type.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Isdm.Service;

namespace WELDAVIK.DataModel.Old.V2_38.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// 工事確認工程チェックリスト項目
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// The defaults make a new item an optional, unfinished Boolean item at sort position 0.
        /// IndmVolumeUnitLiteral, IndmGroupId, IndmGroupDescription, IndmNote and IndmRemark are
        /// not set and stay null.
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

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }
        /// <summary>
        /// Nullable, so it has an unset state separate from false. IndmIsDone beside it is a plain
        /// bool that defaults to false.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }
        public bool IndmIsDone { get; set; }
        public bool IndmIsMandatory { get; set; }
        public string? IndmNote { get; set; }
        public string? IndmRemark { get; set; }
        public int IndmSortSequence { get; set; }


        /// <summary>
        /// Uses NullableStringToEnumConverter rather than the StringEnumConverter used for
        /// IndmInputType.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }
        public string IndmVolumeUnitLiteral { get; set; }

        /// <summary>
        /// The key is named for the IndmActualResourceAllocation navigation property, not the
        /// related type. Its inverse collection on the allocation is IndmChecklist.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmChecklist))]
        [CompareIgnore]
        [ExportIgnore]

        public string? IndmActualResourceAllocationId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation? IndmActualResourceAllocation { get; set; }

        /// <summary>
        /// Pick-list rows point back here through
        /// IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId.
        /// </summary>
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();

        /// <summary>
        /// Attachments link back through IndmAttachment.IndmConfirmationChecklistItemId, and the
        /// import conflict resolution for them is set to Update.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public string IndmGroupId { get; set; }
        public string IndmGroupDescription { get; set; }

        /// <summary>
        /// Returns two child rules, one for each collection above, each keyed on the child's
        /// foreign key to this item.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId)),
                new NavigationRule(
                    typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId))
            };
        }

        /// <summary>
        /// Both parent rules read the same IndmActualResourceAllocationId, so the id resolves to a
        /// project or a service allocation according to each rule's parent type.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(
                    typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId),
                    typeof(IndmConfirmationChecklistItem)),
                new NavigationRule(
                    typeof(IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId),
                    typeof(IndmConfirmationChecklistItem))
            };
        }
    }
}
