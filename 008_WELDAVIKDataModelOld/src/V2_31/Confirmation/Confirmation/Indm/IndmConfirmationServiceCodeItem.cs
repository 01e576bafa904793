/*
 * Defines a service code entry that hangs under a confirmation resource allocation, linked by
 * IndmConfirmationResourceAllocationId and listed in that allocation's IndmServiceCodeList, as the
 * Relationship attribute names. The back-reference to the allocation is left out of JSON and
 * navigation, so the link travels only as the foreign key string. Navigation rules report no
 * children and two possible parent types, both reached through that same key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm
{
    /// <summary>
    /// Service code item
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public IndmConfirmationServiceCodeItem()
        {
            // Zero is also the int default, so this line only makes the starting sort value
            // explicit.
            IndmSortSequence = 0;
        }

        /// <summary>
        /// Sort sequence
        /// </summary>
        public int IndmSortSequence { get; set; }

        /// <summary>
        /// Service code
        /// </summary>
        public GedmLocalReference IndmServiceCode { get; set; }

        /// <summary>
        /// Foreign key for Service code
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmServiceCodeId { get; set; }

        /// <summary>
        /// Foreign key for the resource allocation.
        /// </summary>
        [CompareIgnore]
        [Relationship("IndmConfirmationResourceAllocation", "IndmServiceCodeList")]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// IndmConfirmationResourceAllocation
        /// </summary>
        [CompareIgnore]
        [JsonIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(true)]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Add Navigation rules
        /// </summary>
        /// <inheritdoc />
        public ICollection<NavigationRule> GetChildItems()
        {
            // No child rules exist; the result is null rather than an empty collection, so callers
            // must check for null before iterating.
            return null;
        }

        /// <inheritdoc />
        public ICollection<NavigationRule> GetParent()
        {
            // One item type serves both project and service allocations, so two parent rules share
            // the single IndmConfirmationResourceAllocationId key instead of using separate keys
            // per parent type.
            return new[] { new NavigationRule(typeof(Isdm.Project.IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true),
                           new NavigationRule(typeof(Isdm.Service.IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true)};
        }
    }
}
