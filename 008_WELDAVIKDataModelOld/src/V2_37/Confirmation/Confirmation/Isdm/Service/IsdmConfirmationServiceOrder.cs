/*
 * Describes a service order in an Isdm confirmation, adding an unplanned-task flag and a service
 * system reference to the inherited order fields. Like the project order, it hangs under the
 * header through the header's IsdmConfirmationServiceOrderId. It owns items that each hold this
 * order's id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Old.V2_37.Generic;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Confirmation.Confirmation.Isdm.Service
{
    [Schema(GedmSchemaName.Confirmation)]
    [CreateUpdate]
    public class IsdmConfirmationServiceOrder : IndmConfirmationOrder, IExportReference, INavigationRules
    {
        public ICollection<IsdmConfirmationServiceOrderItem> IsdmOrderItemsService { get; set; } = new List<IsdmConfirmationServiceOrderItem>();
        public IsdmConfirmationServiceOrder()
        {
            // The flag is nullable but starts as false, so a new order counts as planned unless it
            // is set otherwise.
            IsdmIsUnplannedTask = false;
        }

        public bool? IsdmIsUnplannedTask { get; set; }
        public GedmLocalReference IsdmServiceSystem { get; set; }

        [ExportIgnore]
        [CompareIgnore]
        [Reference(typeof(IsdmConfigurationSystem))]
        public string IsdmServiceSystemId { get; set; }

        public ICollection<NavigationRule> GetChildItems()
        {
            return new List<NavigationRule>()
            {
                new NavigationRule(typeof(IsdmConfirmationServiceOrderItem), nameof(IsdmConfirmationServiceOrderItem.IsdmConfirmationServiceOrderId), true)
            };
        }

        public ICollection<NavigationRule> GetParent()
        {
            return new NavigationRule[]
            { new NavigationRule(typeof(IsdmConfirmationHeader), nameof(IsdmConfirmationHeader.IsdmConfirmationServiceOrderId), false) };
        }
    }
}
