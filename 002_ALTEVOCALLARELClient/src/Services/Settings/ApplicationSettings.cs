/*
 * Exposes typed application options (table sync mode, sync period, logging flags, selection mode,
 * edit-leave behaviour and sync on start-up) as properties backed by the settings provider
 * inherited from BaseSettings. Each property reads and writes one fixed string key, with a literal
 * fallback used when the provider has nothing better. Getters return the provider's stored or
 * remote value, and setters hand new values back to it. ResetAsync pushes each key's provider
 * default back through the setters, so a reset is persisted the same way as a user edit.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    public class ApplicationSettings : BaseSettings, IApplicationSettings
    {
        /// <summary>
        /// Shared by the SyncOnStartUp getter and ResetAsync, so both fall back to the same value.
        /// </summary>
        private readonly bool _defaultSyncOnStartUp = true;

        public ApplicationSettings(Lazy<IAppSettingsProvider> appSettingsProvider,
            IEventAggregator eventAggregator) : base(eventAggregator, appSettingsProvider)
        {
        }

        public SyncByConnectionType SyncTablesByConnection
        {
            get => AppSettingsProvider.GetSettingValue("SyncTablesByConnection", SyncByConnectionType.Always);
            set => AppSettingsProvider.SetSettingValue("SyncTablesByConnection", value);
        }

        /// <summary>
        /// Uses the same "SyncPeriodMinutes" key as SyncPeriodMinutes, so the offered choices and
        /// the chosen period come from one remote setting; when that setting is not a select list,
        /// the provider returns the AppConstants list instead.
        /// </summary>
        public List<int> SynchronizationPeriodsInMinutes => AppSettingsProvider.GetSettingSelectValues<int>("SyncPeriodMinutes", AppConstants.SynchronizationPeriodsInMinutes);
        public int SyncPeriodMinutes
        {
            // The fallback of 15 applies only when neither a stored user value nor a cached remote
            // value can be read.
            get => AppSettingsProvider.GetSettingValue("SyncPeriodMinutes", 15);
            set => AppSettingsProvider.SetSettingValue("SyncPeriodMinutes", value);
        }

        public bool LogActivities
        {
            get => AppSettingsProvider.GetSettingValue("LogActivities", true);
            set => AppSettingsProvider.SetSettingValue("LogActivities", value);
        }

        public bool LogCounters
        {
            get => AppSettingsProvider.GetSettingValue("LogCounters", true);
            set => AppSettingsProvider.SetSettingValue("LogCounters", value);
        }

        public bool UseSelectionMode
        {
            get => AppSettingsProvider.GetSettingValue("UseSelectionMode", false);
            set => AppSettingsProvider.SetSettingValue("UseSelectionMode", value);
        }

        public OnEditLeaveBehaviour OnEditLeaveBehaviour
        {
            get => AppSettingsProvider.GetSettingValue("OnEditLeaveBehaviour", OnEditLeaveBehaviour.IgnoreChanges);
            set => AppSettingsProvider.SetSettingValue("OnEditLeaveBehaviour", value);
        }

        public bool SyncOnStartUp
        {
            get => AppSettingsProvider.GetSettingValue("SyncOnStartUp", _defaultSyncOnStartUp);
            set => AppSettingsProvider.SetSettingValue("SyncOnStartUp", value);
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. Each fallback literal here mirrors the
        /// one in the matching getter; if they differed, a reset with no remote setting would store
        /// a value the getter never falls back to.
        /// </summary>
        public override Task ResetAsync()
        {
            SyncTablesByConnection = AppSettingsProvider.GetSettingDefaultValue("SyncTablesByConnection", SyncByConnectionType.Always);
            SyncPeriodMinutes = AppSettingsProvider.GetSettingDefaultValue("SyncPeriodMinutes", 15);
            LogActivities = AppSettingsProvider.GetSettingDefaultValue("LogActivities", true);
            LogCounters = AppSettingsProvider.GetSettingDefaultValue("LogCounters", true);
            UseSelectionMode = AppSettingsProvider.GetSettingDefaultValue("UseSelectionMode", false);
            OnEditLeaveBehaviour = AppSettingsProvider.GetSettingDefaultValue("OnEditLeaveBehaviour", OnEditLeaveBehaviour.IgnoreChanges);
            SyncOnStartUp = AppSettingsProvider.GetSettingDefaultValue("SyncOnStartUp", _defaultSyncOnStartUp);
            return Task.CompletedTask;
        }
    }
}
