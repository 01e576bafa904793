/*
 * Models one line of a project order, adding task start and end to the inherited item fields and
 * owning a list of resource allocations. The item stores its order's id, which the Relationship
 * attribute ties to the order's IsdmOrderItemsProject list. GetParent climbs through that id, and
 * GetChildItems reaches the allocations and attachments that point back at this item.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        public IsdmConfirmationProjectOrderItem()
        {
            // Both times start as the default DateTimeOffset, a value rather than null, so
            // HasValue is true on a fresh item until a caller assigns null.
            IsdmTaskEnd = default(DateTimeOffset);
            IsdmTaskStart = default(DateTimeOffset);
        }
        public DateTimeOffset? IsdmTaskEnd { get; set; }
        public DateTimeOffset? IsdmTaskStart { get; set; }

        [Relationship(nameof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrder.IsdmOrderItemsProject))]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfirmationProjectOrderId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// The attribute selects Update as the import conflict resolution for this list.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation),nameof(IsdmConfirmationProjectResourceAllocation.IsdmConfirmationProjectOrderItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationOrderItemId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] { new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationProjectOrderItem), isCollection: true) };
        }
    }
}
