/*
 * Ties a resource allocation to a service order item and lists for navigation the records that
 * hang below it. The nine child rules match the project allocation rule for rule, including the
 * one IndmPlanId rule that uses the allocation type and false. Adding a child type to only one of
 * the two classes would make the two allocation kinds navigate differently.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using System.Collections.Generic;
using JsonProperties = Newtonsoft.Json;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// The Relationship attribute links this key to IsdmResourceAllocationsService on the
        /// service order item. The JSON-ignored navigation below leaves this id as the only
        /// serialized link upward.
        /// </summary>
        [Relationship("IsdmConfirmationServiceOrderItem", "IsdmResourceAllocationsService")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IsdmConfirmationServiceOrderItemId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IsdmConfirmationServiceOrderItem? IsdmConfirmationServiceOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // The objects, materials, costs, checklist items, service code items and attachments
            // named here use the same keys as under a project allocation. The service or project
            // kind of a child's owner comes only from which allocation its id points to.
            return new[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationCost), nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmActualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationMaterial), nameof(IndmConfirmationMaterial.IndmPlanResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmConfirmationObject.IndmResidualResourceAllocationId), true),
                new NavigationRule(typeof(IndmConfirmationObject), nameof(IndmPlanId), typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), nameof(IndmConfirmationServiceCodeItem.IndmConfirmationResourceAllocationId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationResourceAllocationId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // This is the only rule, and it points to IsdmConfirmationServiceOrderItem through
            // IsdmConfirmationServiceOrderItemId. It passes this class and true, in the same form
            // as the project allocation's parent rule.
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItemId), typeof(IsdmConfirmationServiceResourceAllocation), true)
            };
        }
    }
}
