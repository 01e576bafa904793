/*
 * A project order item that sits under an IsdmConfirmationProjectOrder and owns resource
 * allocations and attachments. The parent link is the IsdmConfirmationProjectOrderId string. The
 * matching navigation object is JsonIgnore'd, so serializing an order with its items does not loop
 * from item back to order.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference
    {
        /// <summary>
        /// new DateTimeOffset() equals DateTimeOffset.MinValue, so although both task dates are
        /// nullable, a new item starts with non-null values.
        /// </summary>
        public IsdmConfirmationProjectOrderItem()
        {
            IsdmTaskEnd = new DateTimeOffset();
            IsdmTaskStart = new DateTimeOffset();
        }

        [Relationship("IsdmConfirmationProjectOrder", "IsdmOrderItemsProject")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationProjectOrderId { get; set; }
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// Marked for Update resolution on import conflicts; starts as an empty list whose entries
        /// link back through IsdmConfirmationProjectOrderItemId.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();

        public DateTimeOffset? IsdmTaskEnd { get; set; }
        public DateTimeOffset? IsdmTaskStart { get; set; }

        /// <summary>
        /// The attachment rule uses IndmConfirmationOrderItemId, the same key that service order
        /// items use for their attachments.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IsdmConfirmationProjectResourceAllocation.IsdmConfirmationProjectOrderItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationOrderItemId), true)
            };
        }
        /// <summary>
        /// The single parent rule names this class as the holder of IsdmConfirmationProjectOrderId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
               new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationProjectOrderItem), true)
            };
        }
    }
}
