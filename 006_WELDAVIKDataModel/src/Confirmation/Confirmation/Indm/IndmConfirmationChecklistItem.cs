/*
 * Models one checklist line in the Confirmation schema, owned by a resource allocation. A line
 * holds a header text, an input type, done and mandatory flags, an optional accomplished state, a
 * sort position and optional group data. It owns pick list entries and attachments, which find it
 * through keys on their own types. It points to its allocation through
 * IndmActualResourceAllocationId, and GetParent lists both the project and the service allocation
 * types against that one key.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;

using System.Collections.Generic;
using System.Numerics;
using JsonProperties = Newtonsoft.Json;
using Converters = Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        #region Constructors

        /// <summary>
        /// A new item is a Boolean, not done, optional item at sort position 0 for external use.
        /// IndmIsAccomplished is left null, a third state apart from true and false.
        /// </summary>
        public IndmConfirmationChecklistItem() : base()
        {
            IndmHeaderLine = string.Empty;
            IndmInputType = IndmChecklistItemType.Boolean;
            IndmIsDone = false;
            IndmIsMandatory = false;
            IndmSortSequence = 0;
            IndmUsageType = IndmUsageType.External;
        }

        #endregion Constructors

        public string IndmHeaderLine { get; set; }

        [JsonProperties.JsonConverter(typeof(Converters.StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }

        public bool? IndmIsAccomplished { get; set; }

        public bool IndmIsDone { get; set; }
        public bool IndmIsMandatory { get; set; }

        public string? IndmNote { get; set; }

        public string? IndmRemark { get; set; }

        /// <summary>
        /// The sort position defaults to 0, and this class enforces no range or uniqueness on it.
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Unlike IndmInputType, this uses NullableStringToEnumConverter. The property itself is a
        /// non-nullable enum, so it always holds some IndmUsageType value.
        /// </summary>
        [JsonProperties.JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        public string? IndmVolumeUnitLiteral { get; set; }

        public string? IndmGroupId { get; set; }

        public string? IndmGroupDescription { get; set; }


        #region Relationships

        [Relationship("IndmConfirmationResourceAllocation", "IndmChecklist")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IndmActualResourceAllocationId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IndmConfirmationResourceAllocation? IndmActualResourceAllocation { get; set; }


        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();

        /// <summary>
        /// This collection is marked with ImportConflictResolution set to Update. Attachments find
        /// this item through IndmAttachment.IndmConfirmationChecklistItemId, which matches the
        /// second child rule.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        #endregion Relationships

        public ICollection<NavigationRule> GetChildItems()
        {
            // Both child rules name a key on the child type and pass no parent type. The rules in
            // GetParent pass this class as the third argument.
            return new[]
              {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId)),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId))
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
             {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem)),
                new NavigationRule(typeof(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem))
             };
        }
    }
}
