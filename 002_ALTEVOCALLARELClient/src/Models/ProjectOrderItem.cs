/*
 * Order item for projects with an optional start and end time; ProjectOrderId is another name for
 * the inherited OrderId.
 */
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using System;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class ProjectOrderItem : OrderItem
    {
        #region Properties

        private DateTimeOffset? _start;
        private DateTimeOffset? _end;

        public DateTimeOffset? Start
        {
            // The offset is stored as it was set; each read converts it to the system's local
            // offset for the same instant, and null stays null.
            get => _start?.ToLocalTime();
            set => SetProperty(ref _start, value);
        }

        public DateTimeOffset? End
        {
            get => _end?.ToLocalTime();
            set => SetProperty(ref _end, value);
        }

        public string ProjectOrderId
        {
            get => this.OrderId;
            set => OrderId = value;
        }

        #endregion
    }
}
