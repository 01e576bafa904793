/*
 * Holds one service task under a service order and owns service resource allocations and
 * attachments. It follows the same layout as IsdmConfirmationProjectOrderItem, minus the task
 * dates. The parent link is IsdmConfirmationServiceOrderId, and the object form is excluded from
 * JSON. Children are reached through keys stored on them.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service
{

    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {

        /// <summary>
        /// Names IsdmOrderItemsService as the parent's collection. JSON carries only this id.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            // Attachments share IndmConfirmationOrderItemId with project order items. Allocations
            // use their own IsdmConfirmationServiceOrderItemId.
            return new List<NavigationRule>
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationServiceResourceAllocation),
                navigationPropertyName: nameof(IsdmConfirmationServiceResourceAllocation.IsdmConfirmationServiceOrderItemId),
                isCollection: true),
                new NavigationRule(
                navigationType: typeof(IndmAttachment),
                navigationPropertyName: nameof(IndmAttachment.IndmConfirmationOrderItemId),
                isCollection: true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            // navigationPropertyType marks this item as owner of the key. isCollection true
            // matches one order holding many items.
            return new[]
            {
                new NavigationRule(
                navigationType: typeof(IsdmConfirmationServiceOrder),
                navigationPropertyName: nameof(IsdmConfirmationServiceOrderId),
                navigationPropertyType: typeof(IsdmConfirmationServiceOrderItem),
                isCollection: true)
            };
        }
        /// <summary>
        /// Empty on a new item. The allocation class's Relationship attribute points at this
        /// collection.
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

    }
}
