/*
 * Declares the device calendar contract built on the CrossCalendar plugin. It covers creating,
 * listing, updating and deleting calendars, and adding, reading, updating, opening and deleting
 * events for entities. It also checks calendar permission and syncs events, returning
 * FluentResults values for most calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Interfaces.Calendar
{
    using Calendar = ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions.Calendar;

    public interface ICalendarService
    {
        /// <summary>
        /// Calendar here means the plugin type, not this namespace. The alias declared inside the
        /// namespace body is found before the Calendar member of the enclosing namespace.
        /// </summary>
        Task<Result<Calendar>> CreateCalendarAsync(string calendarName, System.Drawing.Color calendarColor);

        Task<Result<List<Calendar>>> GetEventFriendlyCalendarsAsync();

        Result<CalendarConfig> GetCalendarConfig<T>(T entity) where T : IBaseEntity;
        Result<CalendarConfig> GetCalendarConfig<T>() where T : IBaseEntity;
        Task<Result> UpdateCalendarAsync(Calendar calendar);
        Task<Result> DeleteCalendarAsync(Calendar calendar);

        Task<Result<CalendarEvent>> AddEventAsync(IBaseEntity entity, Calendar calendar, WhenRemindTime whenRemindTime);

        Task<Result<CalendarEvent>> AddEventAsync<T>(T entity) where T : IBaseEntity;
        
        Task<Result<CalendarEventInfo>> GetEventInfoAsync<T>(T entity) where T : IBaseEntity;
        Task<Result> UpdateEventAsync(CalendarEventInfo calendarEventInfo, IBaseEntity entity);

        Task<Result> DeleteEventAsync(CalendarEventInfo calendarInfo);

        Task<Result> DeleteAllEventsAsync<T>() where T : IBaseEntity;

        Task<Result> DeleteAllUserCalendarItemsAsync();

        Task OpenEventAsync(CalendarEvent calEvent);
        string GetRemindersAsString(CalendarEvent calendarEvent);

        Task<bool> IsGrantedAsync();

        Task<Result> SyncCalendarEventsAsync();

        Task<Result> SyncEventsForEntitiesAsync<T>() where T : IBaseEntity;

        bool IsCalendarEnabled { get;  }
    }
}
