/*
 * Models the service branch of a confirmation order, the counterpart of the project order under
 * the same header. It adds an unplanned-task flag, a service system reference with a string id
 * that comparison and export skip, and a list of service order items. Navigation leads down to
 * those items and up to the header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation.Isdm.Service
{
    [Schema("Confirmation")]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        /// <summary>
        /// Item/template:IsdmConfirmationService/IsdmOrderItemsService
        /// </summary>
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();

        public IsdmConfirmationServiceOrder(): base()
        {
            // Setting the flag here makes a new order start as false rather than null, even though
            // the property stays nullable.
            IsdmIsUnplannedTask = false;
        }

        /// <summary>
        /// Obvezna vrednost
        /// </summary>
        public bool? IsdmIsUnplannedTask { get; set; }

        /// <summary>
        /// Obvezna vrednost
        /// </summary>
        public GedmLocalReference IsdmServiceSystem { get; set; }
        /// <summary>
        /// Obvezna vrednost
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmServiceSystemId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), "IsdmConfirmationServiceOrderId", true),
            };
        }
        /// <summary>
        /// The parent rule reuses IsdmConfirmationServiceOrderId, the same key that the header's
        /// own child rule names.
        /// </summary>
        public ICollection<NavigationRule> GetParent()
        {
            return new[]
            {
                new NavigationRule(typeof(IsdmConfirmationHeader), "IsdmConfirmationServiceOrderId", false),
            };
        }
    }
}
