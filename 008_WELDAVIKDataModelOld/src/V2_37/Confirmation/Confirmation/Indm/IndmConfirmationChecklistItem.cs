using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Converters;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Checklist entry within a confirmation. It owns its pick-list values and attached documents,
    /// and its parent is a project or service resource allocation.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationChecklistItem : GedmResource, IExportReference, INavigationRules
    {

        /// <summary>
        /// Pick-list values belong to this item through
        /// IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId. The name
        /// IndmPicklistItems must stay the same, because the Relationship attribute on the
        /// pick-list class refers to it as a string.
        /// </summary>
        public ICollection<IndmConfirmationChecklistPickList> IndmPicklistItems { get; set; } = new List<IndmConfirmationChecklistPickList>();

        /// <summary>
        /// The name IndmDocuments is referred to as a string by the Relationship attribute on
        /// IndmAttachment, so renaming this property breaks that link.
        /// </summary>
        public virtual ICollection<IndmAttachment> IndmDocuments { get; set; } = new List<IndmAttachment>();

        /// <summary>
        /// IndmHeaderLine starts empty although its documented minimum length is 1, so callers have
        /// to fill it. IndmNote and the other optional strings stay null.
        /// </summary>
        public IndmConfirmationChecklistItem()
        {
            IndmHeaderLine = string.Empty;
            IndmInputType = IndmChecklistItemType.Boolean;
            IndmIsDone = false;
            IndmIsMandatory = false;
            // IndmSortSequence defaults to 0. Items that never get a sequence all tie at 0, and
            // their order is then not fixed.
            IndmSortSequence = 0;
            // Unlike IndmAttachment, this enum is read through NullableStringToEnumConverter. That
            // lets a JSON null arrive without failing on a non-nullable enum.
            IndmUsageType = IndmUsageType.External;
        }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Minimum character length: 1. Maximum character length: 255.
        /// </remarks>
        public string IndmHeaderLine { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmChecklistItemType"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Value of the enum must not be UNKNOWN.
        /// </remarks>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmChecklistItemType IndmInputType { get; set; }

        /// <summary>
        /// Writable property for <see cref="bool?"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public bool? IndmIsAccomplished { get; set; }

        /// <summary>
        /// Writable property for <see cref="bool"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public bool IndmIsDone { get; set; }

        /// <summary>
        /// Writable property for <see cref="bool"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public bool IndmIsMandatory { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public string IndmNote { get; set; }

        /// <summary>
        /// Writable property for <see cref="int"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmUsageType"/>.
        /// </summary>
        /// <remarks>
        /// Reference: Value of the enum must not be UNKNOWN.
        /// </remarks>
        [JsonConverter(typeof(NullableStringToEnumConverter))]
        public IndmUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public string IndmVolumeUnitLiteral { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public string IndmGroupId { get; set; }

        /// <summary>
        /// Writable property for <see cref="string"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        public string IndmGroupDescription { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmActualResourceAllocationId"/>.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), "IndmChecklist")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmActualResourceAllocationId { get; set; }

        /// <summary>
        /// Writable property for <see cref="IndmConfirmationResourceAllocation"/>.
        /// </summary>
        /// <remarks>
        /// Reference: NULL.
        /// </remarks>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmActualResourceAllocation { get; set; }

        #region Interface Implementations

        #region INavigatinRules
        /// <summary>
        /// Both kinds of children point back through their own id property set to this item's id.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationChecklistPickList), nameof(IndmConfirmationChecklistPickList.IndmConfirmationChecklistItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationChecklistItemId), true),
            };
        }

        /// <summary>
        /// The parent link uses IndmActualResourceAllocationId rather than a property named after
        /// the navigation type. Both the project and the service allocation resolve through that
        /// one id.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmActualResourceAllocationId), typeof(IndmConfirmationChecklistItem), true)
            };
        }


        #endregion

        #endregion
    }

}
