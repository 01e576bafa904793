// Stands in for the device calendar store (the CrossCalendar plugin's platform part) and the platform's own calendar
// screens: calendars and their events are kept in calendars.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace CALLAREL.Host
{
    public sealed class DeviceCalendar : ICalendars
    {
        private sealed class Store
        {
            public List<Calendar> Calendars { get; set; } = new List<Calendar>();
            public Dictionary<string, List<CalendarEvent>> Events { get; set; } = new Dictionary<string, List<CalendarEvent>>();
        }

        private static string FilePath => Path.Combine(DataFolder.Path, "calendars.json");

        /// <summary>
        /// Each call reads the whole calendars.json afresh and each change rewrites it, unlike a
        /// device store that is queried in place; a missing file reads as an empty store.
        /// </summary>
        private static Store Load() => File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();

        private static void Save(Store store) => File.WriteAllText(FilePath, JsonConvert.SerializeObject(store, Formatting.Indented));

        public Task<IList<Calendar>> GetCalendarsAsync() => Task.FromResult<IList<Calendar>>(Load().Calendars);

        public Task<Calendar> GetCalendarByIdAsync(string externalId)
        {
            return Task.FromResult(Load().Calendars.FirstOrDefault(c => c.ExternalID == externalId));
        }

        public Task<Calendar> CreateCalendarAsync(string calendarName, System.Drawing.Color color)
        {
            var calendar = new Calendar
            {
                ExternalID = Guid.NewGuid().ToString(),
                Name = calendarName,
                Color = color,
                CanEditCalendar = true,
                CanEditEvents = true
            };
            var store = Load();
            store.Calendars.Add(calendar);
            Save(store);
            return Task.FromResult(calendar);
        }

        public Task AddOrUpdateCalendarAsync(Calendar calendar)
        {
            var store = Load();
            if (string.IsNullOrEmpty(calendar.ExternalID))
                calendar.ExternalID = Guid.NewGuid().ToString();
            store.Calendars.RemoveAll(c => c.ExternalID == calendar.ExternalID);
            store.Calendars.Add(calendar);
            Save(store);
            return Task.CompletedTask;
        }

        public Task<bool> DeleteCalendarAsync(Calendar calendar)
        {
            var store = Load();
            var removed = store.Calendars.RemoveAll(c => c.ExternalID == calendar.ExternalID) > 0;
            store.Events.Remove(calendar.ExternalID);
            Save(store);
            return Task.FromResult(removed);
        }

        public Task<CalendarEvent> GetEventByIdAsync(string externalId)
        {
            return Task.FromResult(Load().Events.Values.SelectMany(e => e).FirstOrDefault(e => e.ExternalID == externalId));
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            var store = Load();
            if (store.Calendars.All(c => c.ExternalID != calendar.ExternalID))
                throw new PlatformException($"Calendar {calendar.ExternalID} does not exist.");
            if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                calendarEvent.ExternalID = Guid.NewGuid().ToString();
            foreach (var events in store.Events.Values)
                events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID);
            if (!store.Events.TryGetValue(calendar.ExternalID, out var list))
                store.Events[calendar.ExternalID] = list = new List<CalendarEvent>();
            list.Add(calendarEvent);
            Save(store);
            return Task.CompletedTask;
        }

        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            var store = Load();
            var removed = store.Events.TryGetValue(calendar.ExternalID, out var list) && list.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID) > 0;
            Save(store);
            return Task.FromResult(removed);
        }
    }

    /// <summary>
    /// The device's own calendar screens: the text screen says what they would show.
    /// </summary>
    public sealed class PlatformCalendarService : IPlatformCalendarService
    {
        /// <summary>
        /// Only prints the event id; a phone would open its own calendar editor on that event.
        /// </summary>
        public Task EditEventByPlatformUIAsync(string eventId)
        {
            Console.WriteLine($"[Calendar] edit event {eventId}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only prints the event's name and times; a phone would open its own new-event screen,
        /// where the user picks a calendar when none is given.
        /// </summary>
        public Task CreateEventByPlatformUIAsync(CalendarEvent calendarEvent, string calendarId = null)
        {
            Console.WriteLine($"[Calendar] new event '{calendarEvent?.Name}' {calendarEvent?.Start:g}-{calendarEvent?.End:g} in {calendarId ?? "a calendar to choose"}");
            return Task.CompletedTask;
        }
    }
}
