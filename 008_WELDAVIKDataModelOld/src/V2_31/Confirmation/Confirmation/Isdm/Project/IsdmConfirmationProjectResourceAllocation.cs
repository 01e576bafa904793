/*
 * A project resource allocation under an IsdmConfirmationProjectOrderItem, linked by
 * IsdmConfirmationProjectOrderItemId, whose Relationship names the item's
 * IsdmResourceAllocationsProject collection. GetChildItems lists nine rules over objects, costs,
 * checklist items, materials, service code items and attachments. The service allocation class
 * builds an identical list.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference
    {
        [Relationship("IsdmConfirmationProjectOrderItem", "IsdmResourceAllocationsProject")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderItemId { get; set; }
        /// <summary>
        /// JsonIgnore keeps the owning item out of this allocation's JSON; only the Id string is
        /// written.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }
        /// <summary>
        /// A child type can appear more than once under different keys: materials through the
        /// actual and plan allocation Ids, and objects through the actual and residual allocation
        /// Ids.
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
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationResourceAllocationId), true)
            };
        }
        /// <summary>
        /// The single parent rule names this class as the holder of the order item Id.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
               new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItemId), typeof(IsdmConfirmationProjectResourceAllocation), true)
            };
        }
    }
}
