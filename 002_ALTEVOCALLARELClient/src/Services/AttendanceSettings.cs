/*
 * Exposes one attendance option, whether a working day may start with a pause, stored in the app
 * settings provider under the property's own name with false as the fallback. ResetAsync writes
 * back the provider's default for that key.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Services.Settings;
using Prism.Events;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    [SuppressMessage("Assertions", "Assert01:AssertFalse", Justification = "<Pending>")]
    public class AttendanceSettings
        : BaseSettings, IAttendanceSettings
    {
        /// <summary>
        /// The provider is passed as Lazy, so it is not resolved when this object is built.
        /// </summary>
        public AttendanceSettings(
            System.Lazy<IAppSettingsProvider> appSettingsProvider,
            IEventAggregator eventAggregator)
            : base(eventAggregator, appSettingsProvider)
        {
        }

        public bool CanStartWorkingDayWithPause
        {
            get => AppSettingsProvider.GetSettingValue(
                                           nameof(CanStartWorkingDayWithPause),
                                           defaultValue: false);
            set => AppSettingsProvider
                .SetSettingValue(nameof(CanStartWorkingDayWithPause), value);
        }

        /// <summary>
        /// Runs synchronously; the setter does the write, so the reset goes through the same
        /// storage path as any other change.
        /// </summary>
        public override Task ResetAsync()
        {
            CanStartWorkingDayWithPause = AppSettingsProvider.GetSettingDefaultValue(nameof(CanStartWorkingDayWithPause), defaultValue: false);
            return Task.CompletedTask;
        }
    }
}
