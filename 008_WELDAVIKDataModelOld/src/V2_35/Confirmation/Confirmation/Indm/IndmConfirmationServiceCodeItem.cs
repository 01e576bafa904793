/*
 * One service code entry in a resource allocation's IndmServiceCodeList, holding the code
 * reference, a sort position and the key of the owning allocation. Its navigation rules report no
 * children and two possible parent types, project and service allocations, both reached through
 * the same allocation id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules
    {
        /// <summary>
        /// Sets IndmSortSequence to 0, the same value an int already has by default.
        /// </summary>
        public IndmConfirmationServiceCodeItem()
        {
            IndmSortSequence = 0;
        }

        public int IndmSortSequence { get; set; }

        public GedmLocalReference IndmServiceCode { get; set; }

        #region References

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmServiceCodeId { get; set; }

        /// <summary>
        /// The Relationship names the abstract base's list, so either concrete allocation subclass
        /// can own the item.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation), nameof(IndmConfirmationResourceAllocation.IndmServiceCodeList))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        // parents
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        #endregion References

        #region Navigation rules

        /// <summary>
        /// Returns null rather than an empty collection, so a caller walking children must check
        /// for null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return null;
        }

        /// <summary>
        /// Both rules use IndmConfirmationResourceAllocationId with isCollection true, which
        /// matches IndmServiceCodeList on the parent. A new array is built on every call.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            //returns all Parent entities
            return new[] {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), isCollection: true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), isCollection: true)
            };
        }

        #endregion Navigation rules
    }
}
