using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// PubSub event.
    /// </summary>
    public class DataSyncCounterChanged : PubSubEvent<DataSyncProgressInfo> { }
}
