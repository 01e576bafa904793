/*
 * Models one line of a service order, the service-side twin of the project order item but without
 * task dates or an import conflict rule. Its parent is held by a string id paired through the
 * Relationship attribute with IsdmOrderItemsService, plus a back-reference that serialization,
 * navigation, comparison and export skip. Navigation leads down to allocations and attachments and
 * up to the service order.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        /// <summary>
        /// Item/template:IsdmConfirmationService/IsdmOrderItemsService
        /// </summary>
        [Relationship("IsdmConfirmationServiceOrder", "IsdmOrderItemsService")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }
        /// <summary>
        /// Item/template:IsdmConfirmationService/IsdmOrderItemsService
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Attachments hang on IndmConfirmationOrderItemId, the same key the project item uses, so
        /// both item kinds share one attachment link.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true),
				//IndmAttachment
				new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };
        }
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationServiceOrderItem), true),
            };
        }

        /// <summary>
        /// The allocation list below is set by its property initializer before this empty body
        /// runs, so it is never null on a new item.
        /// </summary>
        public IsdmConfirmationServiceOrderItem(): base()
        {
        }

        /// <summary>
        /// Item/template:IsdmConfirmationService/IsdmResourceAllocationsService
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

    }
}
