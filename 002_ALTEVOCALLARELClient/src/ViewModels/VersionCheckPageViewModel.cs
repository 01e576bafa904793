/*
 * Decides at startup whether to show a reminder that the app store has a newer version of the app.
 * On navigation it asks the upgrade service whether a reminder is due. If one is, it fills in the
 * installed and store version texts and the page stays. Otherwise, or on any exception, it moves
 * on to login. The user can then open the store, which closes the app, or defer and go to login.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Upgrade;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class VersionCheckPageViewModel : BaseViewModel

    {
        private readonly IUpgradeService _versionService;
        private readonly ICloseApp _closeAppService;
        private string _currentVersionInfoText;
        private string _storeVersionInfoText;
        private VersionCode _installedVersion;
        private VersionCode _storeVersion;

        public string CurrentVersionInfoText { get => _currentVersionInfoText; set => SetProperty(ref _currentVersionInfoText, value); }

        public string StoreVersionInfoText { get => _storeVersionInfoText; set => SetProperty(ref _storeVersionInfoText, value); }

        public VersionCode InstalledVersion { get => _installedVersion; set => SetProperty(ref _installedVersion, value); }
        public VersionCode StoreVersion { get => _storeVersion; set => SetProperty(ref _storeVersion, value); }

        private DelegateCommand _openInAppStoreCommand;
        /// <summary>
        /// These commands have no CanExecute predicate, so they stay enabled even while the page is
        /// busy.
        /// </summary>
        public DelegateCommand OpenInAppStoreCommand => _openInAppStoreCommand ?? (_openInAppStoreCommand = new DelegateCommand(async () => await _OpenInAppStoreCommandExecute()));

        private DelegateCommand _remindMeLaterCommand;
        public DelegateCommand RemindMeLaterCommand => _remindMeLaterCommand ?? (_remindMeLaterCommand = new DelegateCommand(async () => await _RemindMeLaterCommandExecute()));

        public VersionCheckPageViewModel(BaseServices baseServices, IUpgradeService versionService, ICloseApp closeAppService) : base(baseServices)
        {
            Ensure.NotNull(versionService, nameof(versionService));
            Ensure.NotNull(closeAppService, nameof(closeAppService));

            _versionService = versionService;
            _closeAppService = closeAppService;
        }

        private async Task _OpenInAppStoreCommandExecute()
        {
            await _versionService.OpenAppInStoreAsync();
            // The app is closed only after the store-opening call has completed.
            _closeAppService.CloseApplication();
        }
        private async Task _RemindMeLaterCommandExecute()
        {
            await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
        }

        /// <summary>
        /// Because this is async void, its exceptions could not reach the caller. The try block
        /// therefore catches them all and falls back to login. The busy state is cleared in finally
        /// on every path, including after navigation.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                SetIsBusy(Localizer.GetText("Bsy_Initialize"));
                if (await _versionService.HasToRemindNewVersionInStoreAsync())
                {
                    // The installed version is read before the store version is awaited. Both are
                    // then formatted into the localized labels.
                    InstalledVersion = _versionService.CurrentVersion;
                    StoreVersion = await _versionService.GetStoreVersionAsync();
                    CurrentVersionInfoText = Localizer.GetText("Lbl_CurrentAppVersion", new object[] { InstalledVersion.ToString() });
                    StoreVersionInfoText = Localizer.GetText("Lbl_StoreAppVersion", new object[] { StoreVersion.ToString() });                    
                } else
                {
                    await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
                }
            } catch(Exception)
            {
                SetIsNotBusy();
                await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
            }
            finally
            {
                SetIsNotBusy();
            }
        }
    }
}
