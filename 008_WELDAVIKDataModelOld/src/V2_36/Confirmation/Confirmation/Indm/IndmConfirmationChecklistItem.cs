using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Domain.Converters;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Checklisten-Item für Indm
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference,
        INavigationRules
    {
        /// <inheritdoc />
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } =
            new List<IndmConfirmationChecklistPickList>();

        /// <inheritdoc />
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// Defaults describe an optional, not yet done, yes/no item with external usage and sort
        /// position zero; IndmIsAccomplished has no default and stays null until someone answers.
        /// </summary>
        public IndmConfirmationChecklistItem()
        {
            // Only the header line is forced to an empty string; note, unit literal and group
            // fields remain null after construction, so readers of those fields must handle null.
            IndmHeaderLine = string.Empty;
            // Boolean is the assumed input type; pick-list values in IndmPicklistItems are only
            // meaningful once the input type is changed to one that offers choices.
            IndmInputType = IndmChecklistItemType.Boolean;
            IndmIsDone = false;
            IndmIsMandatory = false;
            // Sort sequence zero puts new items together at the front, so items created without an
            // explicit sequence have no defined order among themselves.
            IndmSortSequence = 0;
            // Usage type is read with a nullable-string converter, so a missing or null value in
            // JSON does not break deserialization of the checklist item.
            IndmUsageType = IndmUsageType.External;
        }

        /// <summary>
        /// HEADER_LINE.
        /// Gets or sets IndmHeaderLine.
        /// </summary>
        public string IndmHeaderLine { get; set; }

        /// <summary>
        /// INPUT_TYPE.
        /// Gets or sets IndmInputType.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }

        /// <summary>
        /// TRUE = Pflichtangabe erfüllt.
        /// Gets or sets IndmIsAccomplished.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }

        /// <summary>
        /// TRUE = Liste schon abgearbeitet.
        /// Gets or sets IndmIsDone.
        /// </summary>
        public bool IndmIsDone { get; set; }

        /// <summary>
        /// TRUE = Inputfelder sind Pflicht.
        /// Gets or sets IndmIsMandatory.
        /// </summary>
        public bool IndmIsMandatory { get; set; }

        /// <summary>
        /// NOTE.
        /// Gets or sets IndmNote.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// SORT_SEQUENCE.
        /// Gets or sets IndmSortSequence.
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// USAGE_TYPE.
        /// Gets or sets IndmUsageType.
        /// </summary>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        /// <summary>
        /// VOLUME_UNIT_LITERAL.
        /// Gets or sets IndmVolumeUnitLiteral.
        /// </summary>
        public string IndmVolumeUnitLiteral { get; set; }

        /// <summary>
        /// Gets or sets IndmGroupId.
        /// </summary>
        public string IndmGroupId { get; set; }

        /// <summary>
        /// Gets or sets IndmGroupDescription.
        /// </summary>
        public string IndmGroupDescription { get; set; }

        /// <summary>
        /// Gets or sets IndmActualResourceAllocationId.
        /// TS-067009, TS-067013.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmChecklist")]
        [CompareIgnore, ExportIgnore]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        ///Gets or sets the IndmActualResourceAllocation.
        /// TS-067009, TS-067013.
        /// </summary>
        [NavigationIgnore, CompareIgnore, ExportIgnore, JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        /// <inheritdoc />
        public ICollection<NavigationRule> GetChildItems() =>
            new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList),
                    nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId),
                    true),
            };

        /// <inheritdoc />
        public ICollection<NavigationRule> GetParent() =>
            new[]
            {
                new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation),
                    nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
                new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation),
                    nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
            };
    }
}
