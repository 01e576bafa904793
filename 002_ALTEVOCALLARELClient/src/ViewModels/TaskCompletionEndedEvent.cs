using Prism.Events;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Published by the task page when completing a task has ended.
    /// </summary>
    public class TaskCompletionEndedEvent : PubSubEvent
    {
    }
}
