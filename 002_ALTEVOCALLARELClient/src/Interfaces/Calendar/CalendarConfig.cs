using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;

namespace ALTEVO.CALLAREL.Client.Interfaces.Calendar
{
    /// <summary>
    /// Calendar settings that apply to one kind of entity (tasks or vacations).
    /// </summary>
    public class CalendarConfig
    {
        public string DefaultCalendarId { get; set; }
        public WhenRemindTime DefaultWhenRemind { get; set; }
        public bool OpenEventWhenCreated { get; set; }
        public bool AutoHandleEvents { get; set; }
        public bool AskIfAddManually { get; set; }
    }

    /// <summary>
    /// A device calendar event together with the entity it was created for.
    /// </summary>
    public class CalendarEventInfo
    {
        public string EnityId { get; set; }
        public string EntityType { get; set; }
        public string CalendarId { get; set; }
        public string UserId { get; set; }
        public CalendarEvent CalendarEvent { get; set; }
    }
}
