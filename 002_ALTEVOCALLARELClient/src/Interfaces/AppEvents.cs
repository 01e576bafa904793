using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    /// <summary>
    /// An attachment's content sync started; the payload is its id (null for a whole batch).
    /// </summary>
    public class AttachmentsSyncingEvent : PubSubEvent<string> { }

    /// <summary>
    /// An attachment's content sync ended; the payload is its id (null for a whole batch).
    /// </summary>
    public class AttachmentsSyncedEvent : PubSubEvent<string> { }

    /// <summary>
    /// A task's status changed; the payload is the task (resource allocation) id.
    /// </summary>
    public class TaskStatusUpdatedEvent : PubSubEvent<string> { }

    public class MenuSettingsChangedEvent : PubSubEvent { }

    /// <summary>
    /// The running test changed; the payload is its id, or "" when none runs.
    /// </summary>
    public class TestRunChangedEvent : PubSubEvent<string> { }

    public class DisplayDialogEvent : PubSubEvent<DialogMessage> { }

    public class DialogMessage
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Stage of the attachment sync reported as the current value of its progress.
    /// </summary>
    public enum AttachmentTypeSyncProcess
    {
        Content = 1,
        Info = 2,
        ContentAfterInfo = 3
    }

    /// <summary>
    /// Kind of sync whose value is the number of its stages, reported as the progress maximum.
    /// </summary>
    public enum AttachmentTypeSyncEvent
    {
        AttachmentsSync = 3
    }
}
