using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// A project resource allocation mirrors the service one, with the same children, under a
    /// project order item.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {

        /// <summary>
        /// Foreign key to the owning project order item; it names the collection on that item.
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


        /// <summary>
        /// Objects and materials are listed under several keys because actual, plan and residual
        /// ids each link them here.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new[]
            {
                new NavigationRule(
                child: typeof(IndmConfirmationObject),
                matchingKey: nameof(IndmActualResourceAllocationId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmConfirmationCost),
                matchingKey: nameof(IndmConfirmationResourceAllocationId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmConfirmationChecklistItem),
                matchingKey: nameof(IndmActualResourceAllocationId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmConfirmationMaterial),
                matchingKey: nameof(IndmActualResourceAllocationId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmConfirmationMaterial),
                matchingKey: nameof(IndmPlanResourceAllocationId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmConfirmationObject),
                matchingKey: nameof(IndmResidualResourceAllocationId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmConfirmationObject),
                parent: typeof(IndmConfirmationResourceAllocation),
                matchingKey: nameof(IndmPlanId),
                matchChildKeyByPrent: false),
                            new NavigationRule(
                child: typeof(IndmConfirmationServiceCodeItem),
                matchingKey: nameof(IndmConfirmationResourceAllocationId),
                matchChildKeyByPrent: true),
                                            new NavigationRule(
                child: typeof(IndmAttachment),
                matchingKey: nameof(IndmConfirmationResourceAllocationId),
                matchChildKeyByPrent: true)

            };
        }

        /// <summary>
        /// Matches this allocation to its item by IsdmConfirmationProjectOrderItemId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                child: typeof(IsdmConfirmationProjectOrderItem),
                matchingKey: nameof(IsdmConfirmationProjectOrderItemId),
                parent: typeof(IsdmConfirmationProjectResourceAllocation),
                matchChildKeyByPrent: true)
            };
        }
    }
}
