/*
 * Models one line of a service order and owns the service resource allocations under it. It stores
 * its order's id, tied by the Relationship attribute to IsdmOrderItemsService, and GetParent
 * climbs through that id. GetChildItems reaches the allocations and attachments that point back at
 * the item. It mirrors the project item but has no task dates.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfirmationServiceOrderId { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [NavigationIgnore]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Empty at the start so allocations can be added directly.
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IsdmConfirmationServiceResourceAllocation.IsdmConfirmationServiceOrderItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationOrderItemId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[] { new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationServiceOrderItem), isCollection: true) };
        }
    }
}
