/*
 * Models one resource allocation under a project order item and adds only the upward link to the
 * shared allocation base. That link is a string id tied by the Relationship attribute to the
 * parent's IsdmResourceAllocationsProject list, plus a back-reference that JSON, navigation,
 * comparison and export skip. Its navigation rules lead down into objects, costs, checklist items,
 * materials, service code items and attachments, and up to the owning item.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {

        /// <summary>
        /// Item/template:IsdmConfirmationProject/IsdmResourceAllocationsProject
        /// </summary>
        [Relationship("IsdmConfirmationProjectOrderItem", "IsdmResourceAllocationsProject")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderItemId { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationProject/IsdmResourceAllocationsProject
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }

        /// <summary>
        /// Nine rules cover six child types. Objects appear three times, through actual, residual
        /// and plan keys, and materials twice, through actual and plan keys, so one allocation
        /// reaches the same child type through different foreign keys. Only the plan-object rule
        /// names IndmPlanId, passes the base allocation type and uses false.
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
        /// The single parent is the project order item, reached through the id property declared
        /// above.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderItemId", typeof(IsdmConfirmationProjectResourceAllocation), true),
            };
        }
    }
}
