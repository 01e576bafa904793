/*
 * Holds one checklist item of a confirmation in the Confirmation schema: a resource that belongs
 * to a resource allocation and owns pick-list entries and attachments. The constructor gives the
 * data fields defaults, so a new item has an empty header, Boolean input, is neither done nor
 * mandatory, sorts at zero and has external usage. The allocation link is kept twice: as an id
 * string carrying the Relationship attribute, and as an object reference that JSON skips.
 * GetChildItems and GetParent return navigation rules that tie this type to its children's key
 * properties and to two allocation types.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Starts as an empty list, so entries can be added without a null check; the matching
        /// Relationship attribute sits on
        /// IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId and names this
        /// property.
        /// </summary>
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();
        /// <summary>
        /// Also starts empty; attachments link back through
        /// IndmAttachment.IndmConfirmationChecklistItemId, the key named in GetChildItems.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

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
        /// Nullable and left unset by the constructor, so it can be null, unlike IndmIsDone, which
        /// always starts false.
        /// </summary>
        public bool? IndmIsAccomplished { get; set; }

        public bool IndmIsDone { get; set; }

        public bool IndmIsMandatory { get; set; }

        public string IndmNote { get; set; }

        public int IndmSortSequence { get; set; }

        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        public string IndmVolumeUnitLiteral { get; set; }

        public string IndmGroupId { get; set; }

        public string IndmGroupDescription { get; set; }

        #region references

        /// <summary>
        /// Names the allocation's IndmChecklist collection as the other side of the link; GetParent
        /// reads this id.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmChecklist))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the object out of JSON, so only the id above is written.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        #endregion references

        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId), true),
            };
        }

        /// <summary>
        /// Both rules read the same IndmActualResourceAllocationId; one names the project
        /// allocation type and the other the service allocation type as the parent.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
            };
        }
    }
}
