using Prism.Events;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Broadcasts among all view models that some data got loaded. This tell is all sub-views that some data can be reloaded.
    /// </summary>
	public class DataLoadedEvent : PubSubEvent
	{
    }
}
