/*
 * Models one checklist entry under a confirmation resource allocation, with its answer state,
 * optional pick-list choices and attached documents. The constructor fills in defaults, so a new
 * entry is an optional, not-done, external Boolean item at sort position zero. GetParent and
 * GetChildItems describe the links other code walks. Upward, the link runs through
 * IndmActualResourceAllocationId to the project or service allocation types. Downward, it reaches
 * the pick-list rows and attachments that carry IndmConfirmationChecklistItemId.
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
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        public IndmConfirmationChecklistItem()
        {
            // IndmNote, IndmGroupId and the other strings not set here stay null, so only the
            // header line is sure to be non-null on a fresh instance.
            IndmHeaderLine = string.Empty;
            IndmInputType = IndmChecklistItemType.Boolean;
            IndmIsDone = false;
            IndmIsMandatory = false;
            IndmSortSequence = 0;
            IndmUsageType = IndmUsageType.External;
        }

        public string IndmHeaderLine { get; set; }

        /// <summary>
        /// StringEnumConverter writes the enum member name rather than its number. IndmUsageType
        /// below goes through the domain's own nullable converter instead.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }

        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();

        /// <summary>
        /// This is nullable, unlike IndmIsDone, so an item can be left unanswered (null) as
        /// distinct from answered false.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }

        public bool IndmIsDone { get; set; }

        public bool IndmIsMandatory { get; set; }

        public string IndmNote { get; set; }

        public int IndmSortSequence { get; set; }

        [ExportIgnore(true)]
        [CompareIgnore]
        [Relationship("IndmConfirmationResourceAllocation", "IndmChecklist")]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this object out of the JSON payload, so the link travels only as
        /// IndmActualResourceAllocationId above.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        [JsonConverter(typeof(Domain.Converters.NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        public string IndmVolumeUnitLiteral { get; set; }

        public string IndmGroupId { get; set; }

        public string IndmGroupDescription { get; set; }

        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), "IndmConfirmationChecklistItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationChecklistItemId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationChecklistItem), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IndmActualResourceAllocationId", typeof(IndmConfirmationChecklistItem), true),
            };
        }
    }
}
