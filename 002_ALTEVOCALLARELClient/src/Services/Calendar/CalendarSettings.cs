/*
 * Exposes calendar preferences as properties stored in the app settings provider, each keyed by
 * its own property name and falling back to a default when no value is stored. ResetAsync writes
 * the provider's default for every key back through the setters and completes synchronously.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Services.Settings;
using Prism.Events;
using System;

namespace ALTEVO.CALLAREL.Client.Services.Calendar
{
    public class CalendarSettings : BaseSettings, ICalendarSettings
    {
        /// <summary>
        /// Fallback in minutes, shared by the DefaultEventDurationMinutes getter and by ResetAsync.
        /// </summary>
        private const int DefaultEventDuration = 15;

        public CalendarSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator)
            : base(eventAggregator, appSettingsProvider)
        {

        }

        public string MyTaskCalendarId
        {
            // The key is the property name, so renaming a property changes its key and stored
            // values under the old key are no longer read.
            get => AppSettingsProvider.GetSettingValue(nameof(MyTaskCalendarId), string.Empty);
            set => AppSettingsProvider.SetSettingValue(nameof(MyTaskCalendarId), value);
        }

        public WhenRemindTime MyTaskCalendarEventRemindTime
        {
            get => AppSettingsProvider.GetSettingValue(nameof(MyTaskCalendarEventRemindTime), WhenRemindTime.FifteenMinutesBefore);
            set => AppSettingsProvider.SetSettingValue(nameof(MyTaskCalendarEventRemindTime), value);
        }

        public bool MyTaskCalendarEventsAutoHandle
        {
            get => AppSettingsProvider.GetSettingValue(nameof(MyTaskCalendarEventsAutoHandle), false);
            set => AppSettingsProvider.SetSettingValue(nameof(MyTaskCalendarEventsAutoHandle), value);
        }



        public string VacationCalendarId
        {
            get => AppSettingsProvider.GetSettingValue(nameof(VacationCalendarId), string.Empty);
            set => AppSettingsProvider.SetSettingValue(nameof(VacationCalendarId), value);
        }
        public WhenRemindTime VacationCalendarEventRemindTime
        {
            // Vacation reminders fall back to one day before, unlike task reminders, which fall
            // back to fifteen minutes before.
            get => AppSettingsProvider.GetSettingValue(nameof(VacationCalendarEventRemindTime), WhenRemindTime.OneDayBefore);
            set => AppSettingsProvider.SetSettingValue(nameof(VacationCalendarEventRemindTime), value);
        }

        public bool VacationCalendarEventsAutoHandle
        {
            get => AppSettingsProvider.GetSettingValue(nameof(VacationCalendarEventsAutoHandle), false);
            set => AppSettingsProvider.SetSettingValue(nameof(VacationCalendarEventsAutoHandle), value);
        }

        public bool OpenEventAfterCreation
        {
            // This is the only boolean here whose fallback is true.
            get => AppSettingsProvider.GetSettingValue(nameof(OpenEventAfterCreation), true);
            set => AppSettingsProvider.SetSettingValue(nameof(OpenEventAfterCreation), value);
        }

        public bool AskIfAddManually
        {
            get => AppSettingsProvider.GetSettingValue(nameof(AskIfAddManually), false);
            set => AppSettingsProvider.SetSettingValue(nameof(AskIfAddManually), value);
        }

        public int DefaultEventDurationMinutes
        {
            get => AppSettingsProvider.GetSettingValue(nameof(DefaultEventDurationMinutes), DefaultEventDuration);
            set => AppSettingsProvider.SetSettingValue(nameof(DefaultEventDurationMinutes), value);
        }

        /// <summary>
        /// Each fallback passed to GetSettingDefaultValue repeats the one in the matching getter,
        /// so changing a default needs both places updated; the writes go through the setters and
        /// so through SetSettingValue.
        /// </summary>
        public override System.Threading.Tasks.Task ResetAsync()
        {
            MyTaskCalendarId = AppSettingsProvider.GetSettingDefaultValue(nameof(MyTaskCalendarId), string.Empty);
            MyTaskCalendarEventRemindTime = AppSettingsProvider.GetSettingDefaultValue(nameof(MyTaskCalendarEventRemindTime), WhenRemindTime.FifteenMinutesBefore);
            MyTaskCalendarEventsAutoHandle = AppSettingsProvider.GetSettingDefaultValue(nameof(MyTaskCalendarEventsAutoHandle), false);

            DefaultEventDurationMinutes = AppSettingsProvider.GetSettingDefaultValue(nameof(DefaultEventDurationMinutes), DefaultEventDuration);

            VacationCalendarId = AppSettingsProvider.GetSettingDefaultValue(nameof(VacationCalendarId), string.Empty);
            VacationCalendarEventRemindTime = AppSettingsProvider.GetSettingDefaultValue(nameof(VacationCalendarEventRemindTime), WhenRemindTime.OneDayBefore);
            VacationCalendarEventsAutoHandle = AppSettingsProvider.GetSettingDefaultValue(nameof(VacationCalendarEventsAutoHandle), false);

            OpenEventAfterCreation = AppSettingsProvider.GetSettingDefaultValue(nameof(OpenEventAfterCreation), true);
            AskIfAddManually = AppSettingsProvider.GetSettingDefaultValue(nameof(AskIfAddManually), false);


            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
