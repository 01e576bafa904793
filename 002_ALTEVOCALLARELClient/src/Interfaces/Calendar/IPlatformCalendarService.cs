/*
 * Declares hooks that pass event editing and event creation to the platform calendar UI;
 * calendarId may be omitted, and it is then null.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;

namespace ALTEVO.CALLAREL.Client.Interfaces.Calendar
{
    public interface IPlatformCalendarService
    {
        Task EditEventByPlatformUIAsync(string eventId);
        Task CreateEventByPlatformUIAsync(CalendarEvent calendarEvent, string calendarId = null);
    }
}
