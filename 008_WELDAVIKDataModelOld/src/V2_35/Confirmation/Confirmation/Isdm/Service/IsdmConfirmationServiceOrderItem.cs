namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Service
{
    using System.Collections.Generic;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Domain.Interfaces;
    using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the Confirmation Extension Data Model service order item.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Gets or Sets IsdmConfirmationServiceOrderId .
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// Gets or Sets IsdmConfirmationServiceOrder.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Gets or Sets IsdmResourceAllocationsService .
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>(); 

        #region Navigation Rules
        /// <summary>
        /// Returns the object's children.
        /// </summary>
        /// <returns>The collection of children.</returns>
        public ICollection<NavigationRule> GetChildItems()
        {
            // Two child kinds: resource allocations linked through
            // IsdmConfirmationServiceOrderItemId, and attachments linked through the inherited
            // order-item key. A fresh list is returned on each call.
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };
        }

        /// <summary>
        /// Returns the object's parent.
        /// </summary>
        /// <returns>The parent.</returns>
        public ICollection<NavigationRule> GetParent()
        {
            // The parent rule names the order key property declared on this class, and it also
            // passes this item's own type. The result is a fixed-size array, so it cannot be added
            // to.
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationServiceOrderItem), true),
            };
        }
        #endregion Navigation Rules
    }
}
