/*
 * Describes a project order item that adds task dates, a link back to its project order and a list
 * of resource allocations. GetChildItems reaches the allocations and the attachments. Attachments
 * are found through IndmConfirmationOrderItemId, the id they share with service order items.
 * GetParent leads back to the owning project order.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// The nullable task dates start as the default DateTimeOffset, year 1 at offset zero, not
        /// null. Code that tests them for null will see a value.
        /// </summary>
        public IsdmConfirmationProjectOrderItem() : base()
        {
            IsdmTaskEnd = new DateTimeOffset();
            IsdmTaskStart = new DateTimeOffset();
        }

        public DateTimeOffset? IsdmTaskEnd { get; set; }
        public DateTimeOffset? IsdmTaskStart { get; set; }

        [Relationship("IsdmConfirmationProjectOrder", "IsdmOrderItemsProject")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmConfirmationProjectOrderId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// ImportConflictResolution marks this collection with the Update conflict choice for
        /// import.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();


        /// <summary>
        /// The attachment rule uses the attachment's own IndmConfirmationOrderItemId, so an
        /// attachment holding this item's id is found here as well as under a service order item
        /// with the same id.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), "IsdmConfirmationProjectOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), "IsdmConfirmationProjectOrderId", typeof(IsdmConfirmationProjectOrderItem), true)
            };
        }
    }
}
