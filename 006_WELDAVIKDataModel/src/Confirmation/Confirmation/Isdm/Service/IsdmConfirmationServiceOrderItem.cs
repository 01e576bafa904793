/*
 * Models one line of a service confirmation order. It holds its owning order both as an id and as
 * an object, and keeps a collection of resource allocations. Its navigation rules make resource
 * allocations and attachments the children, and the service order the parent.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    // ReSharper disable once UnusedType.Global
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// This foreign key is the same one the order's child rule names, and the Relationship
        /// attribute pairs it with the order's IsdmOrderItemsService collection.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// JsonIgnore keeps this back reference out of the JSON. Without it, an order would
        /// serialize its items and each item would serialize the order again.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Gives two child rules, and both keys are plain strings. The attachment rule uses the key
        /// of the base item type.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true)
            };
        }
        /// <summary>
        /// Uses the overload that also passes this item's own type.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationServiceOrderItem), true)
            };
        }

        /// <summary>
        /// Starts as an empty list, so allocations can be added to a new item without a null check.
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();
    }
}
