/*
 * Models one service-code entry in a resource allocation's IndmServiceCodeList. It keeps a sort
 * position, a service-code reference with its key, and the owner key and object. Through
 * INavigationRules it declares no children and two possible parents. Those parents are the project
 * and the service variants of the confirmation resource allocation.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm {
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IndmConfirmationServiceCodeItem : GedmResource, IExportReference, INavigationRules {
        /// <summary>
        /// Sets IndmSortSequence to 0, the same value an int gets by default.
        /// </summary>
        public IndmConfirmationServiceCodeItem() {
            IndmSortSequence = 0;
        }
        public int IndmSortSequence { get; set; }
        public GedmLocalReference IndmServiceCode { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmServiceCodeId { get; set; }

        /// <summary>
        /// Owner key, bound by nameof to IndmConfirmationResourceAllocation.IndmServiceCodeList.
        /// </summary>
        [Relationship(nameof(IndmConfirmationResourceAllocation),nameof(IndmConfirmationResourceAllocation.IndmServiceCodeList))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfirmationResourceAllocationId { get; set; }

        /// <summary>
        /// Left out of JSON so the owner appears only as the key above.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfirmationResourceAllocation IndmConfirmationResourceAllocation { get; set; }

        /// <summary>
        /// Returns null rather than an empty collection, so callers must handle null.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems() {
            return null;
        }
        /// <summary>
        /// Two rules share one foreign key, IndmConfirmationResourceAllocationId. The owner may be
        /// either an IsdmConfirmationProjectResourceAllocation or an
        /// IsdmConfirmationServiceResourceAllocation.
        /// </summary>
        public ICollection<NavigationRule> GetParent() {
            return new NavigationRule[] {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true),
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IndmConfirmationResourceAllocationId), typeof(IndmConfirmationServiceCodeItem), true)
            };
        }
    }
}
