/*
 * Declares calendar settings. For tasks and for vacations it holds a calendar id, a reminder time
 * and an auto-handle flag, plus a prompt switch, an open-after-creation switch and a default event
 * length in minutes.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.Interfaces.Calendar
{
    public interface ICalendarSettings : IBaseSettings
    {
        string MyTaskCalendarId { get; set; }
        WhenRemindTime MyTaskCalendarEventRemindTime { get; set; }
        bool MyTaskCalendarEventsAutoHandle { get; set; }

        string VacationCalendarId { get; set; }
        WhenRemindTime VacationCalendarEventRemindTime { get; set; }
        bool VacationCalendarEventsAutoHandle { get; set; }

        bool AskIfAddManually { get; set; }
        bool OpenEventAfterCreation { get; set; }

        int DefaultEventDurationMinutes { get; set; }
    }
}
