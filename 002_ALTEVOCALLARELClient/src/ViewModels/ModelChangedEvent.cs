/*
 * Declares a Prism pub-sub event that carries an IMyTask from publishers to subscribers.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class ModelChangedEvent : Prism.Events.PubSubEvent<IMyTask> { }
}
