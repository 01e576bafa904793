/*
 * Exposes the working-time settings as typed properties stored in the app settings provider
 * inherited from BaseSettings. Each getter asks the provider for the value under the property's
 * name and passes the hard-coded default from a static field along with it. Each setter writes the
 * value back under the same name. ResetAsync sets every property from the provider's default value
 * for its name, again passing the static default, and finishes synchronously.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Events;


namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    /// <summary>
    /// Gets AppSettingsProvider and the event aggregator from BaseSettings.
    /// </summary>
    internal class WorkingTimeSettings : BaseSettings, IWorkingTimeSettings
    {

        /// <summary>
        /// Passed to the provider alongside each key. Keys are the property names via nameof, so
        /// renaming a property changes the key it is stored under.
        /// </summary>
        private static int _Default_MinutesBetweenTimeLogRecords = 1;
        private static int _Default_MaxDaysToMakeCopies = 7;
        private static bool _Default_IsTimezoneSupportEnabled = false;
        private static bool _Default_IsOverlappedTimeRecordEnabled = true;
        private static bool _Default_IsMultipleActiveTimeRecordEnabled = true;
        private static bool _Default_IsWorkBreakAllowed = false;
        private static string _Default_WorkingTimeQuantityUnit = "s";


        /// <summary>
        /// Hands the event aggregator and the lazily resolved provider to BaseSettings and keeps no
        /// state of its own.
        /// </summary>
        public WorkingTimeSettings
        (
            System.Lazy<IAppSettingsProvider> appSettingsProvider,
            IEventAggregator eventAggregator
        )
            : base(eventAggregator, appSettingsProvider)
        {


        }

        public bool IsOverlappedTimeRecordEnabled
        {
            get => AppSettingsProvider.GetSettingValue(nameof(IsOverlappedTimeRecordEnabled), _Default_IsOverlappedTimeRecordEnabled);
            set => AppSettingsProvider.SetSettingValue(nameof(IsOverlappedTimeRecordEnabled), value);
        }

        public bool IsMultipleActiveTimeRecordEnabled
        {
            get => AppSettingsProvider.GetSettingValue(nameof(IsMultipleActiveTimeRecordEnabled), _Default_IsMultipleActiveTimeRecordEnabled);
            set => AppSettingsProvider.SetSettingValue(nameof(IsMultipleActiveTimeRecordEnabled), value);
        }

        public int MinutesBetweenTimeLogRecords
        {
            get => AppSettingsProvider.GetSettingValue(nameof(MinutesBetweenTimeLogRecords), _Default_MinutesBetweenTimeLogRecords);
            set => AppSettingsProvider.SetSettingValue(nameof(MinutesBetweenTimeLogRecords), value);
        }

        public int MaxDaysToMakeCopies
        {
            get => AppSettingsProvider.GetSettingValue(nameof(MaxDaysToMakeCopies), _Default_MaxDaysToMakeCopies);
            set => AppSettingsProvider.SetSettingValue(nameof(MaxDaysToMakeCopies), value);
        }

        public bool IsTimezoneSupportEnabled
        {
            get => AppSettingsProvider.GetSettingValue(nameof(IsTimezoneSupportEnabled), _Default_IsTimezoneSupportEnabled);
            set => AppSettingsProvider.SetSettingValue(nameof(IsTimezoneSupportEnabled), value);
        }

        public bool IsWorkBreakAllowed
        {
            get => AppSettingsProvider.GetSettingValue(nameof(IsWorkBreakAllowed), _Default_IsWorkBreakAllowed);
            set => AppSettingsProvider.SetSettingValue(nameof(IsWorkBreakAllowed), value);
        }

        public string WorkingTimeQuantityUnit
        {
            get => AppSettingsProvider.GetSettingValue(nameof(WorkingTimeQuantityUnit), _Default_WorkingTimeQuantityUnit);
            set => AppSettingsProvider.SetSettingValue(nameof(WorkingTimeQuantityUnit), value);
        }

        

        /// <summary>
        /// Each value comes from GetSettingDefaultValue for that key, with the static default as
        /// its second argument. Assigning through the setters writes it back under the same key the
        /// getter reads.
        /// </summary>
        public override Task ResetAsync()
        {
            IsOverlappedTimeRecordEnabled = AppSettingsProvider.GetSettingDefaultValue(nameof(IsOverlappedTimeRecordEnabled), _Default_IsOverlappedTimeRecordEnabled);
            IsMultipleActiveTimeRecordEnabled = AppSettingsProvider.GetSettingDefaultValue(nameof(IsMultipleActiveTimeRecordEnabled), _Default_IsMultipleActiveTimeRecordEnabled);
            MinutesBetweenTimeLogRecords = AppSettingsProvider.GetSettingDefaultValue(nameof(MinutesBetweenTimeLogRecords), _Default_MinutesBetweenTimeLogRecords);
            MaxDaysToMakeCopies = AppSettingsProvider.GetSettingDefaultValue(nameof(MaxDaysToMakeCopies), _Default_MaxDaysToMakeCopies);
            IsTimezoneSupportEnabled = AppSettingsProvider.GetSettingDefaultValue(nameof(IsTimezoneSupportEnabled), _Default_IsTimezoneSupportEnabled);
            IsWorkBreakAllowed = AppSettingsProvider.GetSettingDefaultValue(nameof(IsWorkBreakAllowed), _Default_IsWorkBreakAllowed);
            WorkingTimeQuantityUnit = AppSettingsProvider.GetSettingDefaultValue(nameof(WorkingTimeQuantityUnit), _Default_WorkingTimeQuantityUnit);
            // Nothing is awaited, so the task is already complete when it is returned.
            return Task.CompletedTask;
        }
    }
}
