/*
 * A service resource allocation under an IsdmConfirmationServiceOrderItem, linked by
 * IsdmConfirmationServiceOrderItemId, whose Relationship names the item's
 * IsdmResourceAllocationsService collection. GetChildItems builds the same nine rules as the
 * project allocation class, over objects, costs, checklist items, materials, service code items
 * and attachments. A change to one list leaves the two out of step unless it is repeated in the
 * other.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference
    {
        [Relationship("IsdmConfirmationServiceOrderItem", "IsdmResourceAllocationsService")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderItemId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the owning service item out of this allocation's JSON; only the Id
        /// string is written.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }
        /// <summary>
        /// Materials appear twice (actual and plan allocation keys) and objects three times
        /// (actual, residual and plan). Attachments use IndmConfirmationResourceAllocationId, the
        /// key shared with project allocations.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmPlanResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmResidualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationResourceAllocation.IndmPlanId), typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), nameof(IndmConfirmationServiceCodeItem.IndmConfirmationResourceAllocationId),true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationResourceAllocationId),true)
            };
        }
        /// <summary>
        /// The single parent rule names this class as the holder of the service order item Id.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
               new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItemId), typeof(IsdmConfirmationServiceResourceAllocation), true)
            };
        }
    }
}
