/*
 * Ties one resource allocation to a project order item and lists every record that refers to it.
 * In GetChildItems, most rules point at keys held by the child records: objects, costs, checklist
 * items, materials, service code items and attachments. One rule instead names the allocation's
 * own IndmPlanId. The parent link is the IsdmConfirmationProjectOrderItemId key, with the object
 * form left out of JSON.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {

        /// <summary>
        /// Points back to IsdmResourceAllocationsProject on the order item. Only this string
        /// travels in JSON.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmResourceAllocationsProject))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderItemId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }


        public ICollection<NavigationRule> GetChildItems()
        {
            // Nine rules over six child types. IndmConfirmationObject appears three times, for the
            // actual key, the residual key and this allocation's IndmPlanId.
            // IndmConfirmationMaterial appears twice, for the actual and the plan key. Removing
            // one rule drops only that single link, not the whole type.
            return new[]
            {
                new NavigationRule(
                navigationType: typeof(IndmConfirmationObject),
                navigationPropertyName: nameof(IndmConfirmationObject.IndmActualResourceAllocationId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationCost),
                navigationPropertyName: nameof(IndmConfirmationCost.IndmConfirmationResourceAllocationId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationChecklistItem),
                navigationPropertyName: nameof(IndmConfirmationChecklistItem.IndmActualResourceAllocationId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationMaterial),
                navigationPropertyName: nameof(IndmConfirmationMaterial.IndmActualResourceAllocationId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationMaterial),
                navigationPropertyName: nameof(IndmConfirmationMaterial.IndmPlanResourceAllocationId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationObject),
                navigationPropertyName: nameof(IndmConfirmationObject.IndmResidualResourceAllocationId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmConfirmationObject),
                navigationPropertyType: typeof(IndmConfirmationResourceAllocation),
                navigationPropertyName: nameof(IndmPlanId),
                isCollection: false),
                            new NavigationRule(
                navigationType: typeof(IndmConfirmationServiceCodeItem),
                navigationPropertyName: nameof(IndmConfirmationServiceCodeItem.IndmConfirmationResourceAllocationId),
                isCollection: true),
                                            new NavigationRule(
                navigationType: typeof(IndmAttachment),
                navigationPropertyName: nameof(IndmAttachment.IndmConfirmationResourceAllocationId),
                isCollection: true)

            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The key lives on this allocation, as navigationPropertyType states. One order item
            // may hold many allocations.
            return new[]
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectOrderItem),
                navigationPropertyName: nameof(IsdmConfirmationProjectOrderItemId),
                navigationPropertyType: typeof(IsdmConfirmationProjectResourceAllocation),
                isCollection: true)
            };
        }
    }
}
