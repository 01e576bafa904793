/*
 * Describes a service order item: a link back to its service order and a list of service resource
 * allocations on top of the base order item. GetChildItems reaches the allocations and the
 * attachments, and GetParent leads back to the service order.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_32.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        [Relationship("IsdmConfirmationServiceOrder", "IsdmOrderItemsService")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public String IsdmConfirmationServiceOrderId { get; set; }

        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Starts as an empty list; each allocation links back through its
        /// IsdmConfirmationServiceOrderItemId.
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; }
            = new List<IsdmConfirmationServiceResourceAllocation>();


        /// <summary>
        /// Attachments are matched on IndmConfirmationOrderItemId, the same property the project
        /// order item uses, so both item types share one attachment id field.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true),
                new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrder), "IsdmConfirmationServiceOrderId", typeof(IsdmConfirmationServiceOrderItem), true)
            };
        }
    }
}
