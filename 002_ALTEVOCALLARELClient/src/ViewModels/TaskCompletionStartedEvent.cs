using Prism.Events;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Published by the task page when completing a task starts; the document and protocol lists then sync without a busy screen.
    /// </summary>
    public class TaskCompletionStartedEvent : PubSubEvent
    {
    }
}
