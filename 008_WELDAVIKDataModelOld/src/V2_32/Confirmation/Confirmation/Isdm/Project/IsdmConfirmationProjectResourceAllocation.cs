/*
 * Describes a resource allocation under a project order item. It stores the item's id for the link
 * up and keeps the navigation out of JSON, comparison and export. GetChildItems lists every record
 * type that can point at an allocation and by which property, and GetParent leads back to the
 * order item.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        [Relationship("IsdmConfirmationProjectOrderItem", "IsdmResourceAllocationsProject")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmConfirmationProjectOrderItemId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrderItem IsdmConfirmationProjectOrderItem { get; set; }

        /// <summary>
        /// Nine rules over six types. IndmConfirmationObject is reached three ways (actual,
        /// residual and plan ids) and IndmConfirmationMaterial two ways (actual and plan), so one
        /// allocation can be found from several properties on the same child. The IndmPlanId rule
        /// names the base allocation type and passes false, unlike the others. This list matches
        /// the service allocation's list and must be changed in both places.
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
        /// The name given here must match the Relationship attribute on
        /// IsdmConfirmationProjectOrderItemId, or the walk up will not find the owning item.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrderItem), "IsdmConfirmationProjectOrderItemId", typeof(IsdmConfirmationProjectResourceAllocation), true)
            };
        }
    }
}
