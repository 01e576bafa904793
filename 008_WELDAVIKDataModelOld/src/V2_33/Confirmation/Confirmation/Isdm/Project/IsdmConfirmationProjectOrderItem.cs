/*
 * Holds one project task under a project order, with optional task start and end, and a list of
 * resource allocations. Its parent link is the string key IsdmConfirmationProjectOrderId, with the
 * object form excluded from JSON. Its children are project resource allocations and attachments,
 * both found through keys stored on the child.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;


namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationProjectOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {

        public IsdmConfirmationProjectOrderItem()
        {
            // Sets both nullable task dates to DateTimeOffset.MinValue instead of leaving them
            // null, so a new item reports a value rather than no value.
            IsdmTaskEnd = default(DateTimeOffset);
            IsdmTaskStart = default(DateTimeOffset);
        }
        /// <summary>
        /// The collection carries ConflictResolutionType.Update. It starts empty, and the
        /// allocation class's Relationship attribute names it.
        /// </summary>
        [ImportConflictResolution(ConflictResolutionType.Update)]
        public ICollection<IsdmConfirmationProjectResourceAllocation> IsdmResourceAllocationsProject { get; set; } = new List<IsdmConfirmationProjectResourceAllocation>();
        public DateTimeOffset? IsdmTaskEnd { get; set; }
        public DateTimeOffset? IsdmTaskStart { get; set; }

        /// <summary>
        /// The key names IsdmOrderItemsProject as the parent's collection for this link. JSON
        /// carries only this id, because the object below is JsonIgnore'd.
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

        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments are matched on IndmConfirmationOrderItemId, the key that service order
            // items also use for their attachments.
            return new List<NavigationRule>
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectResourceAllocation),
                navigationPropertyName: nameof(IsdmConfirmationProjectResourceAllocation.IsdmConfirmationProjectOrderItemId),
                isCollection: true),
                 new NavigationRule(
                navigationType: typeof(IndmAttachment),
                navigationPropertyName: nameof(IndmAttachment.IndmConfirmationOrderItemId),
                isCollection: true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // navigationPropertyType marks this item as owner of the key. isCollection true
            // matches one order holding many items.
            return new[]
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationProjectOrder),
                navigationPropertyName: nameof(IsdmConfirmationProjectOrderId),
                navigationPropertyType: typeof(IsdmConfirmationProjectOrderItem),
                isCollection: true)
            };
        }
    }


}
