/*
 * Mirrors two service-request flags from IServiceRequestSettings. The constructor copies them
 * straight into the backing fields, and each setter writes a changed value back to the store. The
 * send button's visibility follows the after-completion flag, whose setter re-raises it on change.
 */
using Prism.Navigation;
using System;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.AppModel;
using Prism.Commands;
using Prism.Services;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SettingsServiceRequestViewModel: BaseSettingsViewModel
    {
        private readonly IServiceRequestSettings _serviceRequestSettings;

        private bool _canSendServiceRequestAfterTaskCompletion;
        private bool _isSendServiceRequestButtonEnabled;
        
        public SettingsServiceRequestViewModel(BaseServices baseServices, IServiceRequestSettings serviceRequestSettings) : base(baseServices, serviceRequestSettings)
        {
            // The same instance is passed to the base class and is the target of every write-back
            // here.
            _serviceRequestSettings = serviceRequestSettings ?? throw new ArgumentNullException(nameof(serviceRequestSettings));

            _Init();
        }
        public bool CanSendServiceRequestAfterTaskCompletion
        {
            get { return _canSendServiceRequestAfterTaskCompletion; }
            set => SetProperty(ref _canSendServiceRequestAfterTaskCompletion, value, () =>
            {
                _serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion = value;

                // The visible flag is computed from this property, so it must be re-raised for the
                // binding to update.
                RaisePropertyChanged(nameof(IsSendServiceRequestButtonVisible));
            });
        }

        public bool IsSendServiceRequestButtonEnabled
        {
            get { return _isSendServiceRequestButtonEnabled; }
            set => SetProperty(ref _isSendServiceRequestButtonEnabled, value, () =>
            {
                _serviceRequestSettings.IsSendServiceRequestButtonEnabled= value;
            });
        }

        /// <summary>
        /// Mirrors the after-completion flag; it has no field of its own.
        /// </summary>
        public bool IsSendServiceRequestButtonVisible => CanSendServiceRequestAfterTaskCompletion;

        /// <summary>
        /// There is no await, so the method runs synchronously and returns an already completed
        /// task.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            _AddValidations();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Only forwards to the base implementation.
            base.OnNavigatedFrom(parameters);
        }

        private void _Init()
        {
            // Assigning the fields directly skips SetProperty, so construction neither writes back
            // to the store nor raises notifications.
            _canSendServiceRequestAfterTaskCompletion = _serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion;
            _isSendServiceRequestButtonEnabled = _serviceRequestSettings.IsSendServiceRequestButtonEnabled;
        }

        private void _AddValidations()
        {
        }

        private void _Validate()
        {
        }
    }
}
