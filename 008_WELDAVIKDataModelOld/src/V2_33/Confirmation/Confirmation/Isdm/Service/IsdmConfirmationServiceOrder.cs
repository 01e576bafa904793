/*
 * Adds an unplanned-task flag and a service system reference to the shared order base type. The
 * order sits under an IsdmConfirmationHeader, which holds this order's key, and it owns service
 * order items, which each hold the key back to it. This mirrors IsdmConfirmationProjectOrder.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_33.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_33.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Empty on a new order. IsdmConfirmationServiceOrderItem's Relationship attribute names
        /// this collection.
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();
        public IsdmConfirmationServiceOrder()
        {
            // The flag is nullable, but a constructed order starts at false rather than null.
            IsdmIsUnplannedTask = false;
        }
        public bool? IsdmIsUnplannedTask { get; set; }
        public GedmLocalReference IsdmServiceSystem { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceSystemId { get; set; }
        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>{
            new NavigationRule(
                navigationType: typeof(IsdmConfirmationServiceOrderItem),
                navigationPropertyName: nameof(IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId),
                isCollection: true)};
        }

        public ICollection<NavigationRule> GetParent()
        {
            // The key is read on the header. isCollection false matches the header storing a
            // single service order id.
            return new[]
            {
            new NavigationRule(
                navigationType: typeof(IsdmConfirmationHeader),
                navigationPropertyName: nameof(IsdmConfirmationHeader.IsdmConfirmationServiceOrderId),
                isCollection: false)
            };
        }
    }
}
