/*
 * Describes a resource allocation under a service order item, with the item's id for the link up
 * and a navigation kept out of JSON, comparison and export. GetChildItems names every child type
 * and the property that points here, and GetParent leads back to the service order item.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        [Relationship("IsdmConfirmationServiceOrderItem", "IsdmResourceAllocationsService")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmConfirmationServiceOrderItemId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }

        /// <summary>
        /// Nine rules, the same as the project allocation's list. Objects are reached by their
        /// actual, residual and plan ids, and materials by their actual and plan ids. The
        /// IndmPlanId rule names the base allocation type and passes false. Changing one of these
        /// lists without the other makes the two allocation kinds walk their children differently.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IndmConfirmationObject), "IndmActualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationCost), "IndmConfirmationResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationChecklistItem), "IndmActualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmActualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationMaterial), "IndmPlanResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationObject), "IndmResidualResourceAllocationId", true),
                new NavigationRule(typeof(IndmConfirmationObject), "IndmPlanId", typeof(IndmConfirmationResourceAllocation), false),
                new NavigationRule(typeof(IndmConfirmationServiceCodeItem), "IndmConfirmationResourceAllocationId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationResourceAllocationId", true)
            };
        }

        /// <summary>
        /// A single rule back to the owning service order item through
        /// IsdmConfirmationServiceOrderItemId, the property named in the Relationship attribute
        /// above.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderItemId", typeof(IsdmConfirmationServiceResourceAllocation), true)
            };
        }
    }
}
