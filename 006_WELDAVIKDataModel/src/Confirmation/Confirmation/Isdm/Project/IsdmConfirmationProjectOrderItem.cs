/*
 * Adds task dates and project resource allocations to the shared confirmation order item and ties
 * the item to its project order. GetParent names the order through IsdmConfirmationProjectOrderId.
 * GetChildItems names the allocations and the attachments. Attachments use the shared
 * IndmConfirmationOrderItemId key, which IndmAttachment also maps to service order items.
 */
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using JsonProperties = Newtonsoft.Json;

namespace WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        public IsdmConfirmationProjectOrderItem() : base()
        {
            IsdmResourceAllocationsProject = new List<IsdmConfirmationProjectResourceAllocation>();

            // new DateTimeOffset() is the type's default value, equal to DateTimeOffset.MinValue,
            // not null. HasValue is therefore true on a fresh item even before a real time is
            // assigned.
            IsdmTaskEnd = new DateTimeOffset();
            IsdmTaskStart = new DateTimeOffset();
        }

        public DateTimeOffset? IsdmTaskEnd { get; set; }

        public DateTimeOffset? IsdmTaskStart { get; set; }

        #region Relationships

        /// <summary>
        /// The Relationship attribute pairs this key with the order's IsdmOrderItemsProject
        /// collection. The navigation property below is JSON-ignored, so serialized items carry
        /// only this id.
        /// </summary>
        [Relationship("IsdmConfirmationProjectOrder", "IsdmOrderItemsProject")]
        [ExportIgnore]
        [CompareIgnore]
        public string? IsdmConfirmationProjectOrderId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonProperties.JsonIgnore]
        public IsdmConfirmationProjectOrder? IsdmConfirmationProjectOrder { get; set; }

        #endregion Relationships

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IsdmConfirmationProjectResourceAllocation.IsdmConfirmationProjectOrderItemId)),
                new(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationOrderItemId)),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationProjectOrderItem))
            };
        }

        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; }
    }
}
