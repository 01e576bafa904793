/*
 * The service-side counterpart of the project order item. It sits under an
 * IsdmConfirmationServiceOrder through IsdmConfirmationServiceOrderId, which its Relationship
 * pairs with the order's IsdmOrderItemsService, and it owns service resource allocations plus
 * attachments.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_31.Enums.Confirmation;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_31.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference
    {
        [Relationship("IsdmConfirmationServiceOrder", "IsdmOrderItemsService")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the parent order out of the item's JSON; only the Id string is written,
        /// so serialization does not loop back up.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }
        /// <summary>
        /// Starts as an empty list; allocations link back through
        /// IsdmConfirmationServiceOrderItemId.
        /// </summary>
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

        /// <summary>
        /// The attachment rule uses the same IndmConfirmationOrderItemId key that project order
        /// items use.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), nameof(IsdmConfirmationServiceResourceAllocation.IsdmConfirmationServiceOrderItemId), true),
                new NavigationRule(typeof(IndmAttachment), nameof(IndmAttachment.IndmConfirmationOrderItemId),true)
            };
        }
        /// <summary>
        /// The single parent rule names this class as the holder of IsdmConfirmationServiceOrderId.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
               new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationServiceOrderItem), true)
            };
        }

    }
}
