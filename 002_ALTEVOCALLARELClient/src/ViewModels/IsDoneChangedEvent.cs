/*
 * Prism pub-sub event that carries a Syncfusion GroupResult payload to its subscribers.
 */
using Prism.Events;
using Syncfusion.DataSource.Extensions;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class IsDoneChangedEvent : PubSubEvent<GroupResult>
    {
        public IsDoneChangedEvent()
        {
        }
    }
}
