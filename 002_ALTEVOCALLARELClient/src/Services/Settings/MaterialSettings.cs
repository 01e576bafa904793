/*
 * Exposes one boolean setting stored under the key CanShowEmptyBatches through the app settings
 * provider, with false as the fallback, and resets it to the remote default.
 */
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    internal class MaterialSettings : BaseSettings, IMaterialSettings
    {
        private static readonly bool _defaultCanShowEmptyBatches = false;

        #region Constructors

        public MaterialSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator) : base(eventAggregator, appSettingsProvider)
        {
        }

        #endregion

        #region Properties

        public bool CanShowEmptyBatches
        {
            get => AppSettingsProvider.GetSettingValue(key: nameof(CanShowEmptyBatches), defaultValue: _defaultCanShowEmptyBatches);
            set => AppSettingsProvider.SetSettingValue(key: nameof(CanShowEmptyBatches), value: value);
        }

        #endregion

        public override Task ResetAsync()
        {
            // Writes the remote default, or false, as the user's stored value instead of removing
            // it, so later reads return that value while the setting stays user-editable.
            CanShowEmptyBatches = AppSettingsProvider.GetSettingDefaultValue(key: nameof(CanShowEmptyBatches), defaultValue: _defaultCanShowEmptyBatches);
            return Task.CompletedTask;
        }
    }
}
