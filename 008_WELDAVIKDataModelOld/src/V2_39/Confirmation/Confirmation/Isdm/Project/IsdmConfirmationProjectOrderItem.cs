/*
 * Defines a project order item, which adds task start and end times to IndmConfirmationOrderItem
 * and links back to its project order. It owns project resource allocations and attachments.
 * Attachments link through the base-class key IndmConfirmationOrderItemId, which service order
 * items use as well.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
    
        /// <summary>
        /// This is the inverse collection named by the Relationship attribute on
        /// IsdmConfirmationProjectResourceAllocation.IsdmConfirmationProjectOrderItemId.
        /// </summary>
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();
        /// <summary>
        /// Sets both task times to default(DateTimeOffset), which equals DateTimeOffset.MinValue. A
        /// new item therefore has non-null task times, even though the properties allow null.
        /// </summary>
        public IsdmConfirmationProjectOrderItem()
        {
            IsdmTaskEnd = default(DateTimeOffset);
            IsdmTaskStart = default(DateTimeOffset);
        }

        public DateTimeOffset? IsdmTaskEnd { get; set; }
        public DateTimeOffset? IsdmTaskStart { get; set; }
        /// <summary>
        /// The Relationship attribute pairs this key with the IsdmConfirmationProjectOrder
        /// navigation property and with the order's IsdmOrderItemsProject collection.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrder.IsdmOrderItemsProject))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }
    
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// Allocations are found by this type's own key, IsdmConfirmationProjectOrderItemId.
        /// Attachments are found by IndmConfirmationOrderItemId, the key that IndmAttachment maps
        /// to both project and service order items.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            List<NavigationRule> nav = new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IsdmConfirmationProjectOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };

            return nav;
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationProjectOrderItem), true),
            };
        }

    }
}
