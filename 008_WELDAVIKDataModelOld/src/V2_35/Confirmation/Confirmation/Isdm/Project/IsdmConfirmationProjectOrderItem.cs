/*
 * Describes a line of a project work report. It extends the generic order item with the owning
 * project order's id, planned task start and end, and its project resource allocations, whose
 * collection carries ImportConflictResolution set to Update. GetChildItems lists the allocations
 * through their IsdmConfirmationProjectOrderItemId and attachments through
 * IndmAttachment.IndmConfirmationOrderItemId, which the attachment also uses for service order
 * items. GetParent returns one rule to IsdmConfirmationProjectOrder.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;

namespace WELDAVIK.DataModel.Old.V2_35.Confirmation.Confirmation.Isdm.Project
{
    /// <summary>
    /// Строка Отчета о выполненных работах по Проекту.
    /// </summary>
    [CreateUpdateAttribute]
    [Schema("Confirmation")]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        public IsdmConfirmationProjectOrderItem()
        {
            // Both task dates are nullable, but the constructor stores default(DateTimeOffset),
            // which is DateTimeOffset.MinValue with a zero offset, not null. A new item therefore
            // reports HasValue as true and serializes that minimum value until real dates are
            // assigned.
            IsdmTaskEnd = default(DateTimeOffset);
            // The start date is handled the same way as the end date: it is MinValue, not null.
            IsdmTaskStart = default(DateTimeOffset);
        }
        /// <summary>
        /// Отчет о выполненных работах по Проекту.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrder.IsdmOrderItemsProject))]
        [ExportIgnore(true)]
        [CompareIgnore]
        public string IsdmConfirmationProjectOrderId { get; set; }

        /// <summary>
        /// Отчет о выполненных работах по Проекту.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationProjectOrder IsdmConfirmationProjectOrder { get; set; }

        /// <summary>
        /// План окончания задания.
        /// </summary>
        public DateTimeOffset? IsdmTaskEnd { get; set; }

        /// <summary>
        /// План старта задания.
        /// </summary>
        public DateTimeOffset? IsdmTaskStart { get; set; }
        /// <summary>
        /// Распределения ресурсов по проекту.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public System.Collections.Generic.ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new System.Collections.Generic.List<IsdmConfirmationProjectResourceAllocation>();

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetChildItems()
            => new System.Collections.Generic.List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationProjectResourceAllocation), nameof(IsdmConfirmationProjectResourceAllocation.IsdmConfirmationProjectOrderItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationOrderItemId), true)
            };

        /// <inheritdoc />
        public System.Collections.Generic.ICollection<NavigationRule> GetParent()
            => new[]
            {
                new NavigationRule(typeof(IsdmConfirmationProjectOrder), nameof(IsdmConfirmationProjectOrderId), typeof(IsdmConfirmationProjectOrderItem), true),
            };
    }
}
