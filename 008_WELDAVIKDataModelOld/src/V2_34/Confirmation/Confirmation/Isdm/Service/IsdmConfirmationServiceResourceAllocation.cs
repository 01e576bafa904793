/*
 * Service resource allocation in a confirmation tree, owned by one service order item through
 * IsdmConfirmationServiceOrderItemId. Its GetChildItems reaches the same detailed confirmation
 * records as the project allocation: objects, cost, checklist items, materials, service code items
 * and attachments. Both classes derive from IndmConfirmationResourceAllocation. IndmAttachment
 * lists both against one shared IndmConfirmationResourceAllocationId field, so an attachment's
 * stored Id does not by itself show which subtype owns it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Service
{
    /// <summary>
    /// Service resource allocation confirmation
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// Service order item confirmation id.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmResourceAllocationsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderItemId { get; set; }

        /// <summary>
        /// Owning service order item. JSON carries only the Id above, and the order item's
        /// IsdmResourceAllocationsService collection is the other end named by the Relationship
        /// attribute.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Builds a new array on each call with the same nine rules as the project allocation,
            // in the same order. Objects are reached by three keys, materials by two, and the rest
            // by one each. Only the IndmPlanId rule passes false and names the base allocation
            // type.
            return new[]{
                new NavigationRule(typeof(IndmConfirmationObject), "IndmActualResourceAllocationId", true), //OK
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationResourceAllocationId", true), //cost
                new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmActualResourceAllocationId", true), //checklists
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmActualResourceAllocationId", true), //materials
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmPlanResourceAllocationId", true), //materials
                new NavigationRule(typeof(IndmConfirmationObject), "IndmResidualResourceAllocationId", true), //residules
                new NavigationRule(typeof(IndmConfirmationObject), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), "IndmConfirmationResourceAllocationId", true), //code result
                new NavigationRule (typeof (IndmAttachment), "IndmConfirmationResourceAllocationId", true), //attachments
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // A single parent, the service order item, keyed by this class's own Id field.
            return new[]{new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderItemId", typeof(IsdmConfirmationServiceResourceAllocation), true)};
        }
    }
}
