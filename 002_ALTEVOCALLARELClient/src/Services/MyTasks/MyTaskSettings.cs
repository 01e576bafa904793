/*
 * Exposes task-related app settings as typed properties, each stored in the settings provider
 * under a fixed string key, with a fallback value held in a private field. Getters pass that
 * fallback to GetSettingValue, and setters pass the new value straight to SetSettingValue.
 * ResetAsync restores every property by asking the provider for each key's default value and
 * assigning it through the matching setter. The same key string appears in the getter, the setter
 * and the reset, so all three must stay in step.
 */
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Services.Settings;
using Prism.Events;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.MyTasks
{
    public class MyTaskSettings : BaseSettings, IMyTaskSettings
    {
        /// <summary>
        /// These three fallbacks start as true, so the provider is handed true as the fallback for
        /// their keys.
        /// </summary>
        private readonly bool _defaultCanCompleteTaskIfOffline = true;
        private readonly bool _defaultIsActivityCreatedAutomaticallyAfterTaskRejected = true;
        private readonly bool _defaultUnplannedTaskEnabled = true;
        private readonly string _defaultOrderTypesWithRequiredProtocolBeforeTaskCompletion = "";

        /// <summary>
        /// These fields are never assigned, so each bool fallback here is false and the
        /// grouping-mode fallback is the enum's zero value.
        /// </summary>
        private readonly bool _defaultCanCompleteServiceTaskIfNoProtocol;
        private readonly bool _defaultCanCompleteProjectTaskIfNoProtocol;
        private readonly bool _defaultCanCheckMaterialIsBooked;
        private readonly bool _defaultCanChangeIsBillableFlag;
        private readonly bool _defaultCanShowIsBillable;
        private readonly AssistantTaskGroupingMode _defaultAssistantTaskGroupingMode;

        /// <summary>
        /// Hands the event aggregator and the lazily wrapped settings provider to BaseSettings in
        /// the base constructor's parameter order. Every property below reads and writes through
        /// the base's AppSettingsProvider.
        /// </summary>
        public MyTaskSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator) : base(eventAggregator, appSettingsProvider) { }

        public bool UnplannedTaskEnabled
        {
            get
            {
                // The key string is repeated in the setter and in ResetAsync. Renaming it in only
                // one place would make reads, writes and resets use different entries.
                return AppSettingsProvider.GetSettingValue("UnplannedTaskEnabled", _defaultUnplannedTaskEnabled);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("UnplannedTaskEnabled", value);
            }
        }

        public bool IsActivityCreatedAutomaticallyAfterTaskRejected
        {
            get
            {
                return AppSettingsProvider.GetSettingValue("IsActivityCreatedAutomaticallyAfterTaskRejected", _defaultIsActivityCreatedAutomaticallyAfterTaskRejected);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("IsActivityCreatedAutomaticallyAfterTaskRejected", value);
            }
        }

        public string OrderTypesWithRequiredProtocolBeforeTaskCompletion
        {
            get
            {
                return AppSettingsProvider.GetSettingValue("OrderTypesWithRequiredProtocolBeforeTaskCompletion", _defaultOrderTypesWithRequiredProtocolBeforeTaskCompletion);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("OrderTypesWithRequiredProtocolBeforeTaskCompletion", value);
            }
        }

        public bool CanCompleteServiceTaskIfNoProtocol
        {
            get
            {
                return AppSettingsProvider.GetSettingValue("CanCompleteServiceTaskIfNoProtocol", _defaultCanCompleteServiceTaskIfNoProtocol);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CanCompleteServiceTaskIfNoProtocol", value);
            }
        }
        public bool CanCompleteProjectTaskIfNoProtocol
        {
            get
            {
                return AppSettingsProvider.GetSettingValue("CanCompleteProjectTaskIfNoProtocol", _defaultCanCompleteProjectTaskIfNoProtocol);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CanCompleteProjectTaskIfNoProtocol", value);
            }
        }

        public bool CanCompleteTaskIfOffline
        {
            get
            {
                return AppSettingsProvider.GetSettingValue("CanCompleteTaskIfOffline", _defaultCanCompleteTaskIfOffline);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CanCompleteTaskIfOffline", value);
            }
        }

        public bool CanCheckMaterialIsBooked
        {
            get
            {
                return AppSettingsProvider.GetSettingValue("CanCheckMaterialIsBooked", _defaultCanCheckMaterialIsBooked);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CanCheckMaterialIsBooked", value);
            }
        }
         
        /// <summary>
        /// The storage key is "AssistantTaskGroupingMode", not the property name. The provider only
        /// sees the key, so renaming the property does not move the stored value.
        /// </summary>
        public AssistantTaskGroupingMode AssistantTasksGrouping
        {
            get { return AppSettingsProvider.GetSettingValue("AssistantTaskGroupingMode", _defaultAssistantTaskGroupingMode); }
            set
            {
                AppSettingsProvider.SetSettingValue("AssistantTaskGroupingMode", value);
            }
        }

        public bool CanChangeIsBillableFlag
        {
            get { return AppSettingsProvider.GetSettingValue("CanChangeIsBillableFlag", _defaultCanChangeIsBillableFlag); }
            set
            {
                AppSettingsProvider.SetSettingValue("CanChangeIsBillableFlag", value);
            }
        }

        /// <summary>
        /// Stored under "CanShowIsBillableFlag", with _defaultCanShowIsBillable as the fallback,
        /// which is false.
        /// </summary>
        public bool CanShowIsBillableFlag
        {
            get { return AppSettingsProvider.GetSettingValue("CanShowIsBillableFlag", _defaultCanShowIsBillable); }
            set
            {
                AppSettingsProvider.SetSettingValue("CanShowIsBillableFlag", value);
            }
        }

        /// <summary>
        /// For each key, asks the provider for its default value, passing the local field as the
        /// fallback. Each result is assigned through the public setter, so every reset value is
        /// written back with SetSettingValue. The work runs synchronously and an already-completed
        /// task is returned.
        /// </summary>
        public override Task ResetAsync()
        {
            UnplannedTaskEnabled = AppSettingsProvider.GetSettingDefaultValue("UnplannedTaskEnabled", _defaultUnplannedTaskEnabled);
            IsActivityCreatedAutomaticallyAfterTaskRejected = AppSettingsProvider.GetSettingDefaultValue("IsActivityCreatedAutomaticallyAfterTaskRejected", _defaultIsActivityCreatedAutomaticallyAfterTaskRejected);
            OrderTypesWithRequiredProtocolBeforeTaskCompletion = AppSettingsProvider.GetSettingDefaultValue("OrderTypesWithRequiredProtocolBeforeTaskCompletion", _defaultOrderTypesWithRequiredProtocolBeforeTaskCompletion);

            CanCompleteServiceTaskIfNoProtocol = AppSettingsProvider.GetSettingDefaultValue("CanCompleteServiceTaskIfNoProtocol", _defaultCanCompleteServiceTaskIfNoProtocol);
            CanCompleteProjectTaskIfNoProtocol = AppSettingsProvider.GetSettingDefaultValue("CanCompleteProjectTaskIfNoProtocol", _defaultCanCompleteProjectTaskIfNoProtocol);
            CanCompleteTaskIfOffline = AppSettingsProvider.GetSettingDefaultValue("CanCompleteTaskIfOffline", _defaultCanCompleteTaskIfOffline); 
            CanCheckMaterialIsBooked = AppSettingsProvider.GetSettingDefaultValue("CanCheckMaterialIsBooked", _defaultCanCheckMaterialIsBooked);
            AssistantTasksGrouping = AppSettingsProvider.GetSettingDefaultValue("AssistantTaskGroupingMode", _defaultAssistantTaskGroupingMode);
            CanChangeIsBillableFlag = AppSettingsProvider.GetSettingDefaultValue("CanChangeIsBillableFlag", _defaultCanChangeIsBillableFlag);
            CanShowIsBillableFlag = AppSettingsProvider.GetSettingDefaultValue("CanShowIsBillableFlag", _defaultCanShowIsBillable);

            return Task.CompletedTask;
        }
    }
}
