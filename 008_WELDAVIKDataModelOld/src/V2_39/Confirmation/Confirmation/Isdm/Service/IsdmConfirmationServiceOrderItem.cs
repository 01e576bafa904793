/*
 * Service order item in the Confirmation schema. It holds the foreign key and back-reference to
 * its owning IsdmConfirmationServiceOrder, plus a collection of resource allocations. Its
 * navigation rules list two child types and one parent. Resource allocations are keyed by
 * IsdmConfirmationServiceOrderItemId and attachments by IndmConfirmationOrderItemId. The parent
 * service order is matched through this item's IsdmConfirmationServiceOrderId.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_39.Confirmation.Confirmation.Isdm.Service
{
    [CreateUpdate]
    [Schema(SchemaAttribute.Confirmation)]
    public class IsdmConfirmationServiceOrderItem : IndmConfirmationOrderItem, IExportReference, INavigationRules
    {
        #region Relationship

        /// <summary>
        /// The Relationship attribute binds this key to the order's IsdmOrderItemsService
        /// collection. The key is left out of export and comparison.
        /// </summary>
        [ExportIgnore(ignore: true)]
        [CompareIgnore]
        [Relationship(nameof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrder.IsdmOrderItemsService))]
        public string IsdmConfirmationServiceOrderId { get; set; }

        /// <summary>
        /// The back-reference is kept out of JSON, comparison, navigation and export. Serializing
        /// an item therefore does not write its order again through this property.
        /// </summary>
        [JsonIgnore]
        [CompareIgnore]
        [NavigationIgnore(true)]
        [ExportIgnore(ignore: true)]
        public IsdmConfirmationServiceOrder IsdmConfirmationServiceOrder { get; set; }

        public ICollection<IsdmConfirmationServiceResourceAllocation> IsdmResourceAllocationsService { get; set; } = new List<IsdmConfirmationServiceResourceAllocation>();

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
            new NavigationRule(typeof(IsdmConfirmationServiceResourceAllocation), "IsdmConfirmationServiceOrderItemId", true),
            new NavigationRule(typeof(IndmAttachment), "IndmConfirmationOrderItemId", true),
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            {
            new NavigationRule(typeof(IsdmConfirmationServiceOrder), nameof(IsdmConfirmationServiceOrderId), typeof(IsdmConfirmationServiceOrderItem)),
            };
        }
        #endregion Relationship
    }
}
