/*
 * Order item for service orders: ServiceOrderId reads and writes the inherited OrderId, and
 * IsOrderUnplanned is a separate bindable flag.
 */
using ALTEVO.CALLAREL.Client.Models.MyTasks;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ServiceOrderItem : OrderItem
    {
        #region Properties

        public string ServiceOrderId 
        { 
            get => OrderId; 
            set => OrderId = value; 
        }

        private bool _isOrderUnplanned;

        public bool IsOrderUnplanned
        {
            get => _isOrderUnplanned;
            set => SetProperty(ref _isOrderUnplanned, value);
        }

        #endregion
    }
}
