/*
 * Project resource allocation in a confirmation tree, owned by one project order item through
 * IsdmConfirmationProjectOrderItemId. Its GetChildItems reaches the detailed confirmation records:
 * objects, cost, checklist items, materials, service code items and attachments. Several of these
 * are reachable through more than one key. The service allocation class returns the same child
 * list, so the two lists stay identical only if both are edited together.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_34.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Project resource allocation confirmation
    /// </summary>
    [SchemaAttribute("Confirmation")]
    [CreateUpdateAttribute]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// Project order item confirmation id.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationProjectOrderItem), nameof(IsdmConfirmationProjectOrderItem.IsdmResourceAllocationsProject))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderItemId { get; set; }

        /// <summary>
        /// Owning order item. JSON carries only the Id above, and the order item's
        /// IsdmResourceAllocationsProject collection is the other end named by the Relationship
        /// attribute.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Nine rules in total. IndmConfirmationObject is reached by three keys (actual,
            // residual and plan) and IndmConfirmationMaterial by two (actual and plan); cost,
            // checklist, service code and attachment are reached by one key each. Only the
            // IndmPlanId rule passes false and names the base IndmConfirmationResourceAllocation
            // type. The attachment key matches
            // IndmAttachment.IndmConfirmationResourceAllocationId.
            return new[]{new NavigationRule(typeof(IndmConfirmationObject), "IndmActualResourceAllocationId", true), //OK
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
            // A single parent, the project order item, keyed by this class's own Id field.
            return new[]{new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderItemId", typeof(IsdmConfirmationProjectResourceAllocation), true)};
        }
    }
}
