/*
 * Exposes two boolean service-request options stored through the app settings provider inherited
 * from BaseSettings. Each property reads and writes its value under a key equal to its own name,
 * passing a constant from this class as the fallback. ResetAsync asks the provider for the
 * configured default of each key, again with the constant as fallback, and writes that result back
 * through the setters.
 */
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    /// <inheritdoc cref="ALTEVO.CALLAREL.Client.Interfaces.Settings.IServiceRequestSettings" />
    public class ServiceRequestSettings : BaseSettings, IServiceRequestSettings
    {
        /// <summary>
        /// Fallbacks handed to the provider when reading or resetting: sending after task
        /// completion is off, the send button is on.
        /// </summary>
        private const bool DefaultCanSendServiceRequestAfterTaskCompletion = false;
        private const bool DefaultIsSendServiceRequestButtonEnabled = true;

        /// <summary>
        /// Initializes a new instance of <see cref="ServiceRequestSettings"/>.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator to use.</param>
        /// <param name="appSettingsProvider">The application settings provider.</param>
        public ServiceRequestSettings(IEventAggregator eventAggregator, Lazy<IAppSettingsProvider> appSettingsProvider) : base(eventAggregator, appSettingsProvider)
        {
        }

        /// <inheritdoc cref="ALTEVO.CALLAREL.Client.Interfaces.Settings.IServiceRequestSettings.CanSendServiceRequestAfterTaskCompletion" />
        public bool CanSendServiceRequestAfterTaskCompletion
        {
            // The key comes from nameof, so renaming the property changes the stored key and
            // earlier saved values are no longer read.
            get => AppSettingsProvider.GetSettingValue(nameof(CanSendServiceRequestAfterTaskCompletion), DefaultCanSendServiceRequestAfterTaskCompletion);
            set => AppSettingsProvider.SetSettingValue(nameof(CanSendServiceRequestAfterTaskCompletion), value);
        }

        /// <inheritdoc cref="ALTEVO.CALLAREL.Client.Interfaces.Settings.IServiceRequestSettings.IsSendServiceRequestButtonEnabled" />
        public bool IsSendServiceRequestButtonEnabled
        {
            get => AppSettingsProvider.GetSettingValue(nameof(IsSendServiceRequestButtonEnabled), DefaultIsSendServiceRequestButtonEnabled);
            set => AppSettingsProvider.SetSettingValue(nameof(IsSendServiceRequestButtonEnabled), value);
        }

        /// <inheritdoc cref="ALTEVO.CALLAREL.Client.Interfaces.Settings.IBaseSettings.ResetAsync" />
        public override Task ResetAsync()
        {
            // Reset goes through the setters, so the default value is written to the provider
            // rather than only returned.
            CanSendServiceRequestAfterTaskCompletion = AppSettingsProvider.GetSettingDefaultValue<bool>(nameof(CanSendServiceRequestAfterTaskCompletion), DefaultCanSendServiceRequestAfterTaskCompletion);
            IsSendServiceRequestButtonEnabled = AppSettingsProvider.GetSettingDefaultValue<bool>(nameof(IsSendServiceRequestButtonEnabled), DefaultIsSendServiceRequestButtonEnabled);

            // All work is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
    }
}
