/*
 * Describes one checklist entry on a confirmation: a header line, an input type, done and
 * mandatory flags, a sort position and an optional note, with pick-list values and attached
 * documents as child rows. It links upward through IndmActualResourceAllocationId. JsonIgnore
 * keeps the matching object reference out of the JSON, so serialized data carries only the key.
 * GetChildItems and GetParent describe these links as NavigationRule arrays. Children point back
 * through their IndmConfirmationChecklistItemId, and the parent link is listed once for the
 * project allocation type and once for the service allocation type.
 */
using System;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_31.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Defaults make a new item an empty, optional, not-done Boolean entry of external usage at
        /// sort position 0; IndmNote, IndmIsAccomplished and the group fields stay null.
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

        /// <summary>
        /// Both child collections start as empty lists, so code working on a fresh item can add to
        /// them without a null check.
        /// </summary>
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        public string IndmHeaderLine { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }

        /// <summary>
        /// Nullable and left null by the constructor, so "not answered" stays distinct from false;
        /// IndmIsDone, by contrast, is a plain bool that starts false.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }
        public bool IndmIsDone { get; set; }
        public bool IndmIsMandatory { get; set; }
        public string IndmNote { get; set; }
        public int IndmSortSequence { get; set; }

        [JsonConverter(typeof(Domain.Converters.NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        public string IndmVolumeUnitLiteral { get; set; }
        public string IndmGroupId { get; set; }
        public string IndmGroupDescription { get; set; }


        /// <summary>
        /// The nameof arguments must name real members of IndmConfirmationResourceAllocation, so
        /// renaming IndmChecklist there breaks this attribute at compile time.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation),nameof(IndmConfirmationResourceAllocation.IndmChecklist))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        [NavigationIgnore(true)]
        [JsonIgnore]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation),nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true)
            };
        }
    }
}
