/*
 * Drives the general settings page: language choice, selection mode, edit-page leave behaviour,
 * demo mode and device unregistration. Language entries are built from the localizer's supported
 * list, and choosing one applies it and re-raises the two localized demo-mode texts. Selection
 * mode and leave behaviour are read from and written to the basic app settings, while the
 * demo-mode flag lives in device preferences and is read once when the object is created. Both
 * commands ask for confirmation and end by closing the application through the environment
 * service.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.ViewModels.Settings
{
    public class SettingsGeneralViewModel : BaseSettingsViewModel
    {
        #region Fields

        private ObservableCollectionExt<LanguageInfo> _supportedLanguages = new ObservableCollectionExt<LanguageInfo>();
        private LanguageInfo _selectedLanguage;

        private bool _useSelectionMode;
        /// <summary>
        /// Read once at construction; later changes go through UseMockServices, which writes the
        /// same preference key.
        /// </summary>
        private bool _useMockServices = Preferences.Get(AppConstants.UseMockedServicesPreferencesKey, false);
        private OnEditLeaveBehaviour _onEditPageLeaveMode;

        private DelegateCommand _demoModeCommand;
        private DelegateCommand _unregisterDeviceCommand;


        #endregion

        #region Services

        /// <summary>
        /// Gets the LocalEnvironmentService service.
        /// </summary>
        private ILocalEnvironmentService EnvironmentService { get; }

        #endregion

        #region Ctors

        public SettingsGeneralViewModel(BaseServices baseServices, ILocalEnvironmentService environmentService) : base(baseServices, baseServices.BasicAppSettings)
        {
            // Runs before EnvironmentService is assigned, because language setup needs only the
            // localizer.
            _InitLanguage();

            EnvironmentService = Ensure.NotNull(environmentService);
            // Going through the setters seeds _onEditPageLeaveMode and _useSelectionMode, so later
            // SetProperty comparisons match the stored settings.
            OnEditPageLeaveMode = BasicAppSettings.OnEditLeaveBehaviour;
            UseSelectionMode = BasicAppSettings.UseSelectionMode;
        }

        #endregion

        #region Properties

        public ObservableCollectionExt<LanguageInfo> SupportedLanguages
        {
            get { return _supportedLanguages; }
            set { SetProperty(ref _supportedLanguages, value); }
        }

        public LanguageInfo SelectedLanguage
        {

            get { return _selectedLanguage; }
            set
            {
                // The callback runs only when the selection differs from _selectedLanguage, so
                // picking the current language again neither reapplies it nor refreshes the texts.
                SetProperty(ref _selectedLanguage, value, () =>
                {
                    _SetLanguage(value);

                    // Języka została zmieniona - aktualizacja wyglądu page
                    RaisePropertyChanged(nameof(DemoModeButtonText));
                    RaisePropertyChanged(nameof(DemoModeInfoText));
                });
            }
        }

        public bool UseSelectionMode
        {
            get { return BasicAppSettings.UseSelectionMode; }
            set { SetProperty(ref _useSelectionMode, value, () => { BasicAppSettings.UseSelectionMode = value; }); }
        }

        public OnEditLeaveBehaviour OnEditPageLeaveMode
        {
            get { return BasicAppSettings.OnEditLeaveBehaviour; }
            set { SetProperty(ref _onEditPageLeaveMode, value, () => { BasicAppSettings.OnEditLeaveBehaviour = value; }); }
        }

        public bool UseMockServices
        {
            get { return _useMockServices; }
            // By the time the callback runs, SetProperty has already stored the new value, so
            // reading UseMockServices here returns the value just set.
            set { SetProperty(ref _useMockServices, value, () => { Preferences.Set(AppConstants.UseMockedServicesPreferencesKey, UseMockServices); }); }
        }

        /// <summary>
        /// The wording names the action the button performs: when demo data is off it offers to
        /// turn it on, and when it is on it offers to turn it off.
        /// </summary>
        public string DemoModeButtonText => !UseMockServices ? Localizer.GetText("Btn_DemoModeTurnOn") : Localizer.GetText("Btn_DemoModeTurnOff");

        public string DemoModeInfoText => !UseMockServices ? Localizer.GetText("Lbl_SettingsUseDemoDataInfoOff") : Localizer.GetText("Lbl_SettingsUseDemoDataInfoOn");

        public DelegateCommand DemoModeCommand
        {
            get
            {
                // Created on first access and cached, so bindings always receive the same command
                // instance.
                return _demoModeCommand ??
                                    (_demoModeCommand = new DelegateCommand(
                                        async () => { await _DemoModeCommandExecute(); }));
            }
        }

        public DelegateCommand UnregisterDeviceCommand
        {
            get
            {
                return _unregisterDeviceCommand ??
                                (_unregisterDeviceCommand = new DelegateCommand(
                                    async () => { await _UnregisterDeviceCommandExecute(); }));
            }
        }

        #endregion

        #region Private methods

        private async Task _DemoModeCommandExecute()
        {
            if (await ShowDialogAsync(Localizer.GetText("Dlg_DemoModeTitle"), Localizer.GetText("Dlg_DemoModeQuestion"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
            {
                // The toggled flag is persisted through the setter before the app closes, so the
                // new mode is stored even though the process ends right after.
                UseMockServices = !UseMockServices;
                await EnvironmentService.CloseApplicationAsync();
            }
        }

        private async Task _UnregisterDeviceCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "SettingsViewModel - Unregister device");

            if (await ShowDialogAsync(Localizer.GetText("Dlg_Unregistration"), Localizer.GetText("Dlg_UnregistrationQuestion"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
            {
                // Volný licenci
                SetIsBusy(Localizer.GetText("Bsy_UnregisteringDevice"));
                await EnvironmentService.FreeLicenseAsync();
                SetIsNotBusy();

                // Logoff
                SetIsBusy(Localizer.GetText("Bsy_LoggingOut"));
                // Only logout is guarded: a failure is logged at high priority, and finally still
                // clears the busy state and closes the app whether or not logout succeeded.
                try
                {
                    await EnvironmentService.LogoutAsync();
                }
                catch (System.Exception exc) 
                {
                    Logger.Log(AnalyticsName.License, "Unregistration of device failed", exc, LogPriority.High);
                }
                finally
                {
                    SetIsNotBusy();
                    await EnvironmentService.CloseApplicationAsync();
                }
            }
        }

        private void _InitLanguage()
        {
            _LoadLanguages();

            // Select actual language form settings
            _selectedLanguage = SupportedLanguages.FirstOrDefault(t => t.LanguageId == (int)Localizer.CurrentLanguage.Id);
        }

        private void _LoadLanguages()
        {
            // Cleared first so repeated loads do not duplicate entries; the order follows
            // Localizer.SupportedLanguages.
            SupportedLanguages.Clear();

            foreach (Language language in Localizer.SupportedLanguages)
            {
                // The system-default entry has no single native name, so it gets a localized label
                // instead.
                if (language.Id == LanguageId.SystemDefault)
                {
                    SupportedLanguages.Add(new LanguageInfo
                    {
                        LanguageId = (int)language.Id,
                        DisplayName = Localizer.GetText("Lbl_LanguageSystemDefault")
                    });
                }
                else
                {
                    SupportedLanguages.Add(new LanguageInfo
                    {
                        LanguageId = (int)language.Id,
                        DisplayName = language.NativeName
                    });
                }

            }
        }

        private void _SetLanguage(LanguageInfo languageInfo)
        {
            if (languageInfo != null)
            {
                // Null info, a missing id, or an id not found among the supported languages all
                // leave the current language unchanged.
                if (languageInfo.LanguageId.HasValue)
                {
                    // Maps the int id back to a Language by casting each enum id, the reverse of
                    // the cast used when the list was built.
                    Language selectedLanguage = Localizer.SupportedLanguages.Find(t => (int)t.Id == languageInfo.LanguageId.Value);

                    if (selectedLanguage != null)
                    {
                        Localizer.SetLanguage(selectedLanguage);
                    }
                }
            }
        }

        #endregion
    }
}
