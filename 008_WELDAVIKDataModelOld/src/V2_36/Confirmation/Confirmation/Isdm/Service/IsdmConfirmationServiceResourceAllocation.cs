/*
 * Models one resource allocation under a service order item and matches the project allocation
 * except for its parent link. That link is a string id tied by the Relationship attribute to
 * IsdmResourceAllocationsService, plus a back-reference that JSON, navigation, comparison and
 * export skip. Its navigation rules reach the same child types through the same base-class keys,
 * so a walk below the allocation level runs the same way for both branches.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// Item/template:IsdmConfirmationService/IsdmResourceAllocationsService
        /// </summary>
        [Relationship("IsdmConfirmationServiceOrderItem", "IsdmResourceAllocationsService")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderItemId { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationService/IsdmResourceAllocationsService
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }

        /// <summary>
        /// The array holds nine rules: three to objects through actual, residual and plan keys, two
        /// to materials through actual and plan keys, and one each to costs, checklist items,
        /// service code items and attachments. The plan-object rule differs by naming IndmPlanId,
        /// passing the base allocation type and using false.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
				//IndmObject
				new NavigationRule(typeof(IndmConfirmationObject), "IndmActualResourceAllocationId", true),
				//IndmCost
				new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationResourceAllocationId", true),
				//IndmChecklistItem
				new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmActualResourceAllocationId", true),
				//IndmMaterial
				new NavigationRule(typeof(IndmConfirmationMaterial), "IndmActualResourceAllocationId", true),
				//IndmMaterial
				new NavigationRule(typeof(IndmConfirmationMaterial), "IndmPlanResourceAllocationId", true),
				//IndmObject
				new NavigationRule(typeof(IndmConfirmationObject), "IndmResidualResourceAllocationId", true),
				//IndmObject
				new NavigationRule(typeof(IndmConfirmationObject), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
				//IndmServiceCodeItem
				new NavigationRule(typeof(IndmConfirmationServiceCodeItem), "IndmConfirmationResourceAllocationId", true),
				//IndmAttachment
				new NavigationRule(typeof(IndmAttachment), "IndmConfirmationResourceAllocationId", true),
            };
        }
        /// <summary>
        /// Upward, the only parent is the service order item, found through the id property above.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderItemId", typeof(IsdmConfirmationServiceResourceAllocation), true),
            };
        }
    }
}
