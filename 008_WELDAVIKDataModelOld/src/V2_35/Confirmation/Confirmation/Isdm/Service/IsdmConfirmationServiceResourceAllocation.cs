/*
 * Defines the confirmation resource allocation that sits under a service order item. Its parent is
 * linked by the string key IsdmConfirmationServiceOrderItemId, whose Relationship attribute points
 * at the item's IsdmResourceAllocationsService collection. The object back-reference is kept out
 * of JSON, comparison, export and navigation. GetChildItems and GetParent return navigation rules
 * naming the related types and their key properties.
 */
namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service
{
    using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Represents the Confirmation Extension Data Model service resource allocations.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceResourceAllocation : IndmConfirmationResourceAllocation, IExportReference, INavigationRules
    {
        /// <summary>
        /// Gets or Sets IsdmConfirmationServiceOrderItemId .
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmResourceAllocationsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderItemId { get; set; }

        /// <summary>
        /// Gets or Sets IsdmConfirmationServiceOrderItem .
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrderItem IsdmConfirmationServiceOrderItem { get; set; }

        #region Navigation Rules
        /// <summary>
        /// Returns the object's children.
        /// </summary>
        /// <returns>The collection of children.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Nine rules, one per child type and key pair. IndmConfirmationObject is listed three
            // times, under the actual, residual and plan keys. IndmConfirmationMaterial is listed
            // twice, under the actual and plan keys. So one child type can be reached through more
            // than one key. The plan-key rule for IndmConfirmationObject also passes
            // IndmConfirmationResourceAllocation as a type and false, unlike the other eight.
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
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationResourceAllocationId", true),
            };
        }

        /// <summary>
        /// Returns the object's parent.
        /// </summary>
        /// <returns>The parent.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The key name is a string literal. It must match the property declared above, and the
            // "IsdmConfirmationServiceOrderItemId" that the parent item's GetChildItems uses.
            // Renaming any one of these without the others breaks the link.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderItemId", typeof(IsdmConfirmationServiceResourceAllocation), true),
            };
        }
        #endregion Navigation Rules
    }
}
