using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service
{

    /// <summary>
    /// A service order item sits between its order and the resource allocations and attachments
    /// under it.
    /// </summary>
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {

        /// <summary>
        /// Foreign key to the owning order, kept out of comparison and export, so it must be set
        /// for navigation to find this item.
        /// </summary>
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// The back reference is skipped in JSON and navigation so that serializing the tree does
        /// not loop back to the parent.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        /// <summary>
        /// Attachments are matched through the inherited IndmConfirmationOrderItemId, not a
        /// service-specific key.
        /// </summary>
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(
                child: typeof(IsdmConfirmationServiceResourceAllocation),
                matchingKey: nameof(IsdmConfirmationServiceOrderItemId),
                matchChildKeyByPrent: true),
                new NavigationRule(
                child: typeof(IndmAttachment),
                matchingKey: nameof(IndmConfirmationOrderItemId),
                matchChildKeyByPrent: true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(
                child: typeof(IsdmConfirmationServiceOrder),
                matchingKey: nameof(IsdmConfirmationServiceOrderId),
                parent: typeof(IsdmConfirmationServiceOrderItem),
                matchChildKeyByPrent: true)
            };
        }
        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

    }
}
