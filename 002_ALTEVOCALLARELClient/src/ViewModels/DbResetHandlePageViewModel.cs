/*
 * Shows the current client, scope and version, and offers three actions: close the app, log out to
 * the login page, or wipe local data and resync. Each command is enabled only while not busy and
 * is re-evaluated when IsBusy changes. Clearing asks for confirmation, then cleans local storage,
 * resets and rechecks the backend database info, starts a full sync without waiting, and navigates
 * home. Failures are shown and logged, and busy is cleared in every case after the confirmation.
 */
using System;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services;

#pragma warning disable CS4014
#pragma warning disable IDE1006

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class DbResetHandlePageViewModel : BaseViewModel
    {
        private readonly ILocalEnvironmentService _environmentService;
        private readonly ISyncService _syncService;


        public DbResetHandlePageViewModel(
            BaseServices baseServices,
            ISyncService syncService,
            ILocalEnvironmentService environmentService)
            : base(baseServices)
        {
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _syncService = Ensure.NotNull(syncService, nameof(syncService));
        }

        /// <summary>
        /// The null-conditional chain yields null when the environment, the current environment or
        /// its client is missing; ScopeName behaves the same way for the scope.
        /// </summary>
        public string ClientName => _environmentService?.CurrentEnvironment?.Client?.Name;

        public string ScopeName => _environmentService?.CurrentEnvironment?.Scope?.Name;

        /// <summary>
        /// A missing version passes null as the format argument.
        /// </summary>
        public string UpgradeMainInfo =>
            Localizer.GetText(Locals.Lbl_UpgradeMainInfo, _environmentService.CurrentEnvironment?.Version?.ToString());



        #region ExitCommand

        private Prism.Commands.DelegateCommand _exitCommand;

        /// <summary>
        /// CanExecute reads IsNotBusy but observes IsBusy, so it relies on IsBusy raising change
        /// notifications.
        /// </summary>
        public Prism.Commands.DelegateCommand ExitCommand =>
            _exitCommand ?? (_exitCommand = new Prism.Commands.DelegateCommand(
                async () => await _ExitCommandExecute(),
                () => IsNotBusy).ObservesProperty(() => IsBusy));

        private async Task _ExitCommandExecute()
        {
            await _environmentService.CloseApplicationAsync();
        }
        #endregion

        #region LogoutCommand

        private Prism.Commands.DelegateCommand _logoutCommand;

        public Prism.Commands.DelegateCommand LogoutCommand =>
            _logoutCommand ?? (_logoutCommand = new Prism.Commands.DelegateCommand(
                async () => await _LogoutCommandExecute(),
                () => IsNotBusy).ObservesProperty(() => IsBusy));

        private async Task _LogoutCommandExecute()
        {
            await _environmentService.LogoutAsync();
            // Because the path starts with "/", Prism treats it as absolute and replaces the
            // navigation stack, so the user cannot go back past the login page.
            await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
        }
        #endregion

        #region ClearDataCommand

        private Prism.Commands.DelegateCommand _clearDataCommand;

        public Prism.Commands.DelegateCommand ClearDataCommand =>
            _clearDataCommand ?? (_clearDataCommand = new Prism.Commands.DelegateCommand(
                async () => await _ClearDataCommandExecute(),
                () => IsNotBusy).ObservesProperty(() => IsBusy));

        private async Task _ClearDataCommandExecute()
        {
            // The result is true only when the user picks the delete option; cancelling returns
            // before anything is marked busy.
            var result = await ShowDialogAsync(Localizer.GetText(Locals.Dlg_Warning),
                Localizer.GetText(Locals.Dlg_DeleteAllOfflineDataQuestion),
                Localizer.GetText(Locals.Dlg_Delete),
                Localizer.GetText(Locals.Dlg_Cancel));
            if (!result)
                return;

            try
            {
                SetIsBusy(Localizer.GetText(Locals.Bsy_ClearingLocalStorage));

                // The order matters: local data is cleaned first, then the stored backend database
                // info is dropped and checked again, so the following sync starts from fresh
                // state.
                await _syncService.CleanLocalDataAsync();
                _environmentService.ClearBackendDbInfo();
                await _environmentService.CheckBackendDbInfo();

                // Not awaited, with the resulting warning suppressed at the top of the file, so
                // navigation proceeds while the sync runs. Its later outcome is not seen by this
                // try block.
                _syncService.SyncAllAsync(true);

                // Absolute navigation rebuilds the stack with the home page under the main and
                // navigation pages.
                await NavigationService.NavigateToAsync("/MainPage/BaseNavigationPage/HomePage");
            }
            catch (Exception e)
            {
                await ShowExceptionAsync(e, Localizer.GetText(Locals.Err_ClearDataFailed));
                // The failure is both shown to the user and logged with high priority.
                Logger.Log(AnalyticsName.Environment, "Clear of local data failed", e, LogPriority.High);
            }
            finally
            {
                SetIsNotBusy();
            }
        }
        #endregion

    }
}
