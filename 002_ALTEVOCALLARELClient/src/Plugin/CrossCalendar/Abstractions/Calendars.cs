/*
 * Declares the contract for a platform's device calendar store and the plain data it exchanges:
 * calendars, events, reminders and a reminder-method enum, plus an exception for store failures.
 * Callers find or create a Calendar, then add, update or delete CalendarEvents within it.
 * Calendars and events are looked up by the store's ExternalID. The interface holds no state of
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions
{
    /// <summary>
    /// The device calendar store, implemented by the platform.
    /// </summary>
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();
        Task<Calendar> GetCalendarByIdAsync(string externalId);
        Task<Calendar> CreateCalendarAsync(string calendarName, System.Drawing.Color color);
        Task AddOrUpdateCalendarAsync(Calendar calendar);
        Task<bool> DeleteCalendarAsync(Calendar calendar);
        Task<CalendarEvent> GetEventByIdAsync(string externalId);
        /// <summary>
        /// Events are always written into a given calendar, so a caller needs the Calendar as well
        /// as the event to add, change or delete one.
        /// </summary>
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }

    public class Calendar
    {
        public string ExternalID { get; set; }
        public string Name { get; set; }
        public System.Drawing.Color Color { get; set; }
        public bool CanEditCalendar { get; set; }
        public bool CanEditEvents { get; set; }
    }

    public class CalendarEvent
    {
        public string ExternalID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; }
    }

    public class CalendarEventReminder
    {
        /// <summary>
        /// The lead time before the event's Start.
        /// </summary>
        public TimeSpan TimeBefore { get; set; }
        public CalendarReminderMethod Method { get; set; }
    }

    public enum CalendarReminderMethod
    {
        Default,
        Alert,
        Email,
        Sms
    }

    /// <summary>
    /// A failure reported by the platform's calendar store.
    /// </summary>
    public class PlatformException : Exception
    {
        public PlatformException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
