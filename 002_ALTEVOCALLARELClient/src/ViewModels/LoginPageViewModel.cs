/*
 * Runs the sign-in screen. On navigation it initializes the local environment and sets the current
 * user, then either starts login at once when an environment already exists or enables the Login
 * button. Login loads scopes and then the clients of the chosen scope, retrying empty results. It
 * continues on its own when there is exactly one of each or a current environment exists;
 * otherwise the user picks and presses Continue. Continue authenticates, licenses the device,
 * prepares and checks the environment, syncs data and navigates onward. Busy state, CanLogin and
 * the static _doNotLoadClients flag decide which commands are enabled and when client loading
 * runs.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using FluentResults;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using UserInfo = ALTEVO.CALLAREL.Client.Models.UserInfo;
using WELDAVIK.Licensing.Shared;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Lazy wrappers create the environment, sync and employee services on first access to
        /// Value, not when the view model is built.
        /// </summary>
        private readonly Lazy<ILocalEnvironmentService> _environmentService;
        private readonly Lazy<ISyncService> _syncService;
        private readonly IUserService _userService;
        private readonly Lazy<IEmployeeService> _employeeService;
        private readonly IApplicationSettings _applicationSettings;
        private readonly INotificationService _notificationService;

        #region properties and fields
        /// <summary>
        /// Static, so it is shared by every instance of this view model. _LoadScopes sets it while
        /// it assigns SelectedScope itself, so the setter callback does not start a second client
        /// load, and clears it before calling _LoadClients directly.
        /// </summary>
        private static bool _doNotLoadClients;
        private List<LocalScope> _scopes;
        private LocalScope _selectedScope;
        private List<LocalClient> _clients;
        private LocalClient _selectedClient;
        private UserInfo _userInfo;
        private bool _canLogin;

        public List<LocalScope> Scopes
        {
            get { return _scopes; }
            // CanSelectScope depends on the list counts, so replacing the list also raises its
            // change.
            set { SetProperty(ref _scopes, value, () => RaisePropertyChanged(nameof(CanSelectScope))); }
        }

        public LocalScope SelectedScope
        {
            get { return _selectedScope; }
            // Prism's SetProperty runs _OnSelectedScopeChanged only when the value really changes,
            // so picking a different scope reloads the clients for it.
            set { SetProperty(ref _selectedScope, value, _OnSelectedScopeChanged); }
        }

        public List<LocalClient> Clients
        {
            get { return _clients; }
            // Raises CanSelectScope for the same reason as Scopes, since a client count above one
            // also enables selection.
            set { SetProperty(ref _clients, value,() => RaisePropertyChanged(nameof(CanSelectScope))); }
        }

        public LocalClient SelectedClient
        {
            get { return _selectedClient; }
            set { SetProperty(ref _selectedClient, value); }
        }

        public UserInfo UserInfo
        {
            get { return _userInfo; }
            set { SetProperty(ref _userInfo, value); }
        }

        /// <summary>
        /// Selection is offered only when not busy and there is a real choice. For example, one
        /// scope with three clients gives true, while one scope with one client gives false.
        /// </summary>
        public bool CanSelectScope => !IsBusy && ((Scopes !=null && Scopes.Count>1) || (Clients!=null && Clients.Count >1));
        /// <summary>
        /// Exactly one scope and exactly one client leave nothing to choose, so
        /// _LoginCommandExecute continues without the user.
        /// </summary>
        public bool CanAutoSelectScopeAndClient => Scopes != null && Scopes.Count==1 && Clients != null &&  Clients.Count==1;

        /// <summary>
        /// ContinueCommand re-evaluates this whenever SelectedScope or SelectedClient raises a
        /// change.
        /// </summary>
        public bool CanContinue => SelectedScope != null && SelectedClient != null;

        public bool CanLogin
        {
            get { return _canLogin; }
            // CanLogout is computed from CanLogin, so its change is raised here, where CanLogin
            // changes.
            set { SetProperty(ref _canLogin, value, () => RaisePropertyChanged(nameof(CanLogout))); }
        }

        /// <summary>
        /// Logout is available whenever login is not, for example while a login flow runs after
        /// CanLogin was set to false, or while either selection is still missing.
        /// </summary>
        public bool CanLogout => !CanLogin || SelectedScope == null || SelectedClient == null;
        /// <summary>
        /// True once the user service reports a current user with an Id. _SetUser raises its change
        /// after each user refresh.
        /// </summary>
        public bool CanLogoutAtStart => _userService != null && UserInfo?.Id != null;
        #endregion

        #region Commands
        private DelegateCommand _loginCommand;
        /// <summary>
        /// Each command is created on first access and then cached; Destroy clears the cache. Login
        /// is enabled exactly while CanLogin is true, through ObservesCanExecute.
        /// </summary>
        public DelegateCommand LoginCommand =>
            _loginCommand ?? (_loginCommand = new DelegateCommand(async () => await _LoginCommandExecute()).ObservesCanExecute(() => CanLogin));

        private DelegateCommand _logoutCommand;
        public DelegateCommand LogoutCommand =>
            _logoutCommand ?? (_logoutCommand = new DelegateCommand(async () => await _LogoutCommandExecute()).ObservesCanExecute(() => CanLogout));

        private DelegateCommand _continueCommand;
        /// <summary>
        /// Unlike the other commands, this one uses a predicate plus observed properties, so it
        /// refreshes when either selection changes.
        /// </summary>
        public DelegateCommand ContinueCommand =>
            _continueCommand ?? (_continueCommand = new DelegateCommand(async () => await _ContinueCommandExecute(), () => CanContinue)
                .ObservesProperty(() => SelectedScope)
                .ObservesProperty(() => SelectedClient));


        private DelegateCommand _exitCommand;
        /// <summary>
        /// Exit is disabled while the view model is busy.
        /// </summary>
        public DelegateCommand ExitCommand => _exitCommand ?? (_exitCommand = new DelegateCommand(async () => await _ExitCommandExecute()).ObservesCanExecute(() => IsNotBusy));

        private async Task _ExitCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "LoginPageViewModel - Exit");
            await _environmentService.Value.CloseApplicationAsync();
        }

        private async Task _LoginCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "LoginPageViewModel - Login");
            // Turning CanLogin off disables a second login and, through CanLogout, enables logout
            // while the flow runs.
            CanLogin = false;
            // On failure the user is warned, logged out and allowed to try again.
            bool scopesLoaded = await _LoadScopes();
            if (!scopesLoaded)
            {
                await ShowWarningAsync(Localizer.GetText("Msg_ScopeLoadFailed"));
                LogoutCommand.Execute();
                CanLogin = true;
                return;
            }
            // Continues on its own when there is exactly one scope and one client, or when a
            // current environment exists. In that case _LoadScopes and _LoadClients have already
            // preselected its scope and client. Otherwise the page waits for the user to choose
            // and press Continue.
            if (CanAutoSelectScopeAndClient || _environmentService.Value.CurrentEnvironment != null)
            {
                try
                {
                    await _ContinueCommandExecute();
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.LogIn, "Automatic login failed", e, LogPriority.High);
                    // The dialog's answer decides the outcome: true starts logout, false exits the
                    // application.
                    if (await ShowErrorAsyncOkCancel(Localizer.GetText("Msg_LoginFailed"), Localizer.GetText("Err_LoginFailed")))
                    {
                        LogoutCommand.Execute();
                    }
                    else
                    {
                        ExitCommand.Execute();
                    }
                }
            }
            // Busy state and the lists have changed during the flow, so the selection state is
            // refreshed.
            RaisePropertyChanged(nameof(CanSelectScope));
        }

        private Task _LogoutCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "LoginPageViewModel - Logout");
            // The logout work is posted to the main thread and the method returns a completed task
            // at once. Callers of LogoutCommand.Execute therefore never wait for logout to finish.
            Device.BeginInvokeOnMainThread(async () =>
            {
                _CleanScopesAndClients();
                SetIsBusy(Localizer.GetText("Bsy_LoggingOut"));
                try
                {
                    await _environmentService.Value.LogoutAsync();
                    // Refreshes UserInfo and CanLogoutAtStart from the user service after the
                    // environment has logged out.
                    _SetUser();
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.LogOut, Localizer.GetText("Err_LogoutFailed"), e, LogPriority.High);
                    await ShowExceptionAsync(e, Localizer.GetText("Err_LogoutFailed"));
                }
                finally
                {
                    SetIsNotBusy();
                    // Login is re-enabled whether logout succeeded or failed. The app is then
                    // closed when the environment service asks for it, and always on iOS.
                    CanLogin = true;
                    if (_environmentService.Value.ExitAfterLougout() || Device.RuntimePlatform == Device.iOS)
                    {
                        await _environmentService.Value.CloseApplicationAsync();
                    }
                }
            });
            return Task.CompletedTask;
        }

        private async Task _ContinueCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, "LoginPageViewModel - Continue with selected scope and client");
            // Dialogs for every failure are shown inside _LoginWithSelectedScopeAndClient, so a
            // false result just stops here.
            bool loginOk = await _LoginWithSelectedScopeAndClient();
            if (!loginOk)
            {
                return;
            }
            
            _SetUser();
            // A device without a valid license is logged out; _IsLicenceValid has already told the
            // user why.
            bool licenseOk = await _LicenseDevice();
            if (!licenseOk)
            {
                LogoutCommand.Execute();
                return;
            }
            
            SetIsBusy();
            await _environmentService.Value.ReceiveExpirationNotification();
            SetIsNotBusy();
            // The scope and client lists are no longer needed once login and licensing have
            // succeeded.
            _CleanScopesAndClients();
            await _DeleteDeprecatedEnvironments();

            // When an upgrade is required, the upgrade page takes over and environment
            // initialization is skipped.
            if (_environmentService.Value.ShouldUpgradeEnvironment())
            {
                await NavigationService.NavigateToAsync("/BaseNavigationPage/UpgradePage");
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_LocalEnvironment_Initializing"));
            // A failed initialization is shown to the user and the flow stops before any database
            // check or sync.
            Result inited = await _environmentService.Value.InitializeEnvironment();
            if (inited.IsFailed)
            {
                await ShowResultAsync(inited);
                return;
            }
            _environmentService.Value.FinishEnvironmentInitialization();
            
            // A DatabaseResetError in the result sends the user to the reset page instead of
            // syncing.
            var checkres = await _environmentService.Value.CheckBackendDbInfo();
            if (checkres.HasError<DatabaseResetError>())
            {
                SetIsNotBusy();
                await NavigationService.NavigateToAsync("/BaseNavigationPage/DbResetHandlePage");
                return;
            }
            
            // With no record of a completed sync, the first full sync runs and is awaited before
            // moving on. Otherwise a background sync starts only when there is internet and
            // SyncOnStartUp is set.
            if (_environmentService.Value.CurrentEnvironment.LastCompleteSync.IsNullOrEmpty() )
            {
                await _StartUpDataSync();
            }
            else
            {
                try
                {
                    if (ConnectivityService.HasInternet() && _applicationSettings.SyncOnStartUp)
                    {
                        // Not awaited, so navigation goes on while the sync runs. The catch sees
                        // only exceptions thrown while checking connectivity or starting the call.
                        _syncService.Value.SyncAllAsync(); // no await - lets do it asynchronously
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.Sync, "Startup data sync failed.", e, LogPriority.High);
                }
            }
            // A failure to get the logged employee is shown, but navigation to the home page still
            // happens.
            var emplRes = await _employeeService.Value.GetLoggedEmployeeResult();
            if (emplRes.IsFailed)
            {
                await ShowResultAsync(emplRes.ToResult());
            }

            await CheckAppExpiration();
            SetIsNotBusy();
            await NavigationService.NavigateToAsync("/MainPage/BaseNavigationPage/HomePage");
        }

        /// <summary>
        /// Runs the first full sync. A DataSyncCounterChanged subscription writes progress into
        /// BusyText, and the subscription token is released in finally whatever the outcome.
        /// </summary>
        private async Task _StartUpDataSync()
        {
            SetIsBusy(Localizer.GetText("Bsy_FirstSynchronization"));

            var token = EventAggr.GetEvent<DataSyncCounterChanged>().Subscribe(a =>
            {
                // Overall percent needs both values and a non-zero maximum, which avoids dividing
                // by zero. For example, 50 of 200 gives 0.25, formatted with P0 as 25% in the
                // current culture's style.
                var syncDone = a.CurrentProgress.HasValue && a.MaxProgress.HasValue && a.MaxProgress.Value != 0 ?
                    ((double)a.CurrentProgress / (double)a.MaxProgress).ToString("P0", Localizer.CurrentCulture) : "";
                var stageDone = a.CurrentStageProgress.HasValue && a.MaxStageProgress.HasValue ?
                    $"{a.CurrentStageProgress}/{a.MaxStageProgress}" : "";
                // For stage 2 of 5 named Clients at 25%, the text is "2/5 - Clients(25%)". Missing
                // parts are simply left out.
                var proText = (stageDone.IsNullOrEmpty() ? "" : stageDone + " - ") + a.CurrentStageName +
                    (syncDone.IsNullOrEmpty() ? "" : "(" + syncDone + ")");

                BusyText = Localizer.GetText("Msg_LineBreak", Localizer.GetText("Bsy_FirstSynchronization"), proText);
            });

            using (Logger.LogTimedAnalytic("StartUpDataSync"))
            {
                try
                {
                    await _syncService.Value.SyncAllAsync(true);
                }
                catch (Exception e)
                {
                    // The failure is logged and shown but not rethrown, so _ContinueCommandExecute
                    // still goes on to the employee check and navigation.
                    Logger.Log(AnalyticsName.Sync, "First startup data sync failed  (to empty DB).", e, LogPriority.High);
                    await ShowExceptionAsync(e, Localizer.GetText("Err_SynchronizationFailed"));
                }
                finally
                {
                    SetIsNotBusy();
                    EventAggr.GetEvent<DataSyncCounterChanged>().Unsubscribe(token);
                }
            }
        }

        /// <summary>
        /// Returns true only when LoginAsync produced a non-null, valid account. Every other path
        /// shows a dialog, and most of them re-enable the Login button.
        /// </summary>
        private async Task<bool> _LoginWithSelectedScopeAndClient()
        {
            using (Logger.LogTimedAnalytic("Login"))
            {
                AADAccount accountResult = null;
                SetIsBusy(Localizer.GetText("Bsy_LogginWithScope"));
                // SetIsBusy changes the busy state, so CanSelectScope is refreshed to hide the
                // selection while login runs.
                RaisePropertyChanged(nameof(CanSelectScope));

                try
                {
                    if (SelectedScope == null)
                    {
                        await ShowErrorAsync(Localizer.GetText("Msg_ScopeLoadFailed"), Localizer.GetText("Err_ScopeLoadFailed"));
                        // Starts logout and exit. Both run through commands without being awaited
                        // here.
                        _LogoutAndCloseApp();
                    }
                    else if (SelectedClient == null)
                    {
                        await ShowErrorAsync(Localizer.GetText("Msg_ClientLoadFailed"), Localizer.GetText("Err_ClientLoadFailed"));
                        _LogoutAndCloseApp();
                    }
                    accountResult = await _environmentService.Value.LoginAsync(SelectedScope, SelectedClient);
                    Logger.Log(AnalyticsName.LogIn, $"LoginPageViewModel._LoginWithSelectedScopeAndClient - retrieved account from dataService <{accountResult?.Name ?? "null"}>");
                    if (!accountResult.IsValid)
                    {
                        await ShowErrorAsync(Localizer.GetText("Msg_AccountIsNotValid"), Localizer.GetText("Err_LoginFailed"));
                        // Login is re-enabled so the user can retry with another account.
                        CanLogin = true;
                    }
                }
                catch (MissingConfigurationDataException e)
                {
                    Logger.Log(AnalyticsName.LogIn, $"Login failed.", e, LogPriority.High);
                    // Missing configuration gets its own message and is logged.
                    await ShowErrorAsync(Localizer.GetText("Msg_CheckUserNotConfigured"));
                }
                catch (Exception e)
                {
                    // When the user cancels the ADAL sign-in, the application is closed instead of
                    // showing an error.
                    if (e is AdalServiceException se && se.ErrorCode == "authentication_canceled")
                    {
                        await _environmentService.Value.CloseApplicationAsync();
                    }
                    else
                    {
                        Logger.Log(AnalyticsName.LogIn, "Login failed", e, LogPriority.High);
                        await ShowErrorAsync(Localizer.GetText("Err_LoginFailed"));
                    }
                    CanLogin = true;
                    
                }
                finally
                {
                    SetIsNotBusy();
                }
                return accountResult != null && accountResult.IsValid;
            }
        }

        /// <summary>
        /// Shows a warning only when the environment returns a non-empty expiration message; a null
        /// or empty message shows nothing.
        /// </summary>
        private async Task CheckAppExpiration()
        {
            string msg = _environmentService.Value.GetExpirationInfoMessage();
            if (!string.IsNullOrEmpty(msg))
            {
                await ShowWarningAsync(msg);
            }
        }

        private void _LogoutAndCloseApp()
        {
            // Logout is posted to the main thread and returns at once, so exit is requested
            // without waiting for logout to finish.
            LogoutCommand.Execute();
            ExitCommand.Execute();
        }

        private void _CleanScopesAndClients()
        {
            // Setting both lists to null also raises CanSelectScope through the property setters.
            Scopes = null;
            Clients = null;
        }
        #endregion
        
        public LoginPageViewModel(
            BaseServices baseServices,
            Lazy<ISyncService> syncService, 
            Lazy<ILocalEnvironmentService> environmentService,
            IUserService userService,
            Lazy<IEmployeeService> employeeService,
            IApplicationSettings applicationSettings, 
            INotificationService notificationService
            )
            : base(baseServices)
        {
            _applicationSettings = applicationSettings;
            // Each of these four services makes the constructor throw when null;
            // applicationSettings is stored as given.
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            _userService = userService ?? throw new ArgumentNullException(nameof(userService));
            _employeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
            _notificationService = notificationService.NotNull(nameof(notificationService));
        }

        /// <summary>
        /// Wraps LicenseAsync in busy state and a timed analytic. An exception is shown and leaves
        /// licenseInfo null, which _IsLicenceValid turns into false.
        /// </summary>
        private async Task<bool> _LicenseDevice()
        {
            SetIsBusy(Localizer.GetText("Bsy_CheckingDeviceRegistration"));
            LicenseInfo licenseInfo = null;
            using (Logger.LogTimedAnalytic("DeviceRegistration"))
            {
                try
                {
                    licenseInfo = await _environmentService.Value.LicenseAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Logger.Log(AnalyticsName.License, "Licence failed", e, LogPriority.High);
                    await ShowExceptionAsync(e);
                }
                finally
                {
                    SetIsNotBusy();
                }
            }
            return await _IsLicenceValid(licenseInfo);
        }

        /// <summary>
        /// Maps the license result to a yes or no, showing the matching dialog. Null means false.
        /// IsLicensed or a Valid status means true. The two registration-in-progress statuses show
        /// an info message rather than an error, but still return false. Any status not listed
        /// throws.
        /// </summary>
        private async Task<bool> _IsLicenceValid(LicenseInfo licenseInfo)
        {
            if (licenseInfo == null)
            {
                return false;
            }

            if (licenseInfo.IsLicensed)
            {
                return true;
            }
            else
            {
                var title = Localizer.GetText("Dlg_LicenseCheckDialogHeader");
                switch (licenseInfo.LicenceStatus)
                {
                    case LicenseStatus.Valid:
                        return true;
                    case LicenseStatus.Invalid:
                        await ShowErrorAsync(Localizer.GetText("Dlg_LicenseInvalid"), title);
                        return false;
                    case LicenseStatus.NumberOfAllowedDevicesExceed:
                        await ShowErrorAsync(Localizer.GetText("Dlg_LicenseNumberOfAllowedDevicesExceed"), title);
                        return false;
                    case LicenseStatus.LicenseNotFound:
                        await ShowErrorAsync(Localizer.GetText("Dlg_LicenseNotFound"), title);
                        return false;
                    case LicenseStatus.DeviceRegistration_Started:
                        await ShowInfoAsync(Localizer.GetText("Dlg_LicenseDeviceRegistrationStarted"));
                        return false;
                    case LicenseStatus.DeviceRegistration_RemovalStarted:
                        await ShowInfoAsync(Localizer.GetText("Dlg_LicenseDeviceRegistrationRemovalStarted"));
                        return false;
                    case LicenseStatus.DeviceRegistration_NotFound:
                        await ShowErrorAsync(Localizer.GetText("Dlg_LicenseDeviceRegistrationNotFound"), title);
                        return false;
                    case LicenseStatus.AccessForbidden:
                        await ShowErrorAsync(Localizer.GetText("Dlg_LicenseAccessForbidden"), title);
                        return false;
                    case LicenseStatus.InternalError:
                        await ShowErrorAsync(Localizer.GetText("Dlg_LicenseInternalError"), title);
                        return false;
                    default:
                        throw new UnexpectedEnumValueException<WELDAVIK.Licensing.Shared.LicenseStatus>(licenseInfo.LicenceStatus);
                }
            }
        }

        /// <summary>
        /// An async void callback from the SelectedScope setter. It is skipped while _LoadScopes
        /// sets the scope itself, and _LoadClients catches and shows its own errors.
        /// </summary>
        private async void _OnSelectedScopeChanged()
        {
            if (!_doNotLoadClients)
            {
                await _LoadClients();
            }
        }

        private async Task<bool> _LoadScopes()
        {
            SetIsBusy(Localizer.GetText("Bsy_Loading"));
            using (Logger.LogTimedAnalytic("LoadScopes"))
            {
                try
                {
                    // An empty or null result is retried up to three more times, 3 seconds apart.
                    // That means at most four calls and about 9 seconds of waiting before it gives
                    // up.
                    Scopes = await _environmentService.Value.GetAllScopesAsync();
                    int counter = 0;
                    while (Scopes == null || Scopes.IsNullOrEmpty())
                    {
                        if (counter >= 3)
                            break;
                        await Task.Delay(3000);
                        Scopes = await _environmentService.Value.GetAllScopesAsync();
                        counter++;
                    }
                }
                catch (Exception e)
                {
                    // A canceled sign-in sends the user back to the login page instead of
                    // reporting a load failure.
                    if (e is AdalServiceException se && se.ErrorCode == "authentication_canceled")
                    {
                        await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
                        return true;
                    }
                    Logger.Log(AnalyticsName.Environment, Localizer.GetText("Msg_ScopeLoadFailed"), e, LogPriority.High);

                    await ShowExceptionAsync(e, Localizer.GetText("Msg_ScopeLoadFailed"));
                    Scopes = null;
                    return false;
                }
                finally
                {
                    SetIsNotBusy();
                }
            }
            _doNotLoadClients = true;
            if (Scopes != null && Scopes.Any())
            {
                // Without a current environment, the first scope is taken. Otherwise the scope
                // whose Id matches the environment's scope is preferred, and the first scope is
                // the fallback.
                if (_environmentService.Value.CurrentEnvironment == null)
                {
                    SelectedScope = Scopes.First();
                }
                else
                {
                    SelectedScope = Scopes.FirstOrDefault(t => t.Id == _environmentService.Value.CurrentEnvironment?.Scope?.Id) ?? Scopes.First();
                }
            }
            else
            {
                Logger.Log(AnalyticsName.Environment, "No scope was loaded.");
                return false;
            }
            if (SelectedScope == null)
            {
                // Falls back to the current environment's scope and fails only when there is none.
                if (_environmentService.Value.CurrentEnvironment?.Scope == null)
                {
                    return false;
                }
                SelectedScope = _environmentService.Value.CurrentEnvironment.Scope;
            }


            _doNotLoadClients = false;
            // With the flag cleared, clients are loaded directly, so the overall result depends on
            // whether clients arrive.
            return SelectedScope == null || await _LoadClients();
        }
        private async Task<bool> _LoadClients()
        {
            // Nothing can be loaded without a scope, so this returns false.
            if (SelectedScope == null)
                return false;

            SetIsBusy(Localizer.GetText("Bsy_GetClients"));

            try
            {
                // Uses the same retry as scopes: up to four calls with 3-second pauses while the
                // result is null or empty.
                Clients = await _environmentService.Value.GetClientsAsync(SelectedScope);
                int counter = 0;
                while (Clients == null || Clients.IsNullOrEmpty())
                {
                    if (counter >= 3)
                        break;
                    await Task.Delay(3000);
                    Clients = await _environmentService.Value.GetClientsAsync(SelectedScope);
                    counter++;
                }

                if (Clients != null && Clients.Any())
                    SelectedClient = Clients.FirstOrDefault(t => t.Id == _environmentService.Value.CurrentEnvironment?.Client?.Id) ?? Clients.First();

                if (SelectedClient == null)
                {
                    if (_environmentService.Value.CurrentEnvironment?.Client == null)
                    {
                        return false;
                    }

                    SelectedClient = _environmentService.Value.CurrentEnvironment.Client;
                }
                // Tells the Login button to re-check whether it can run now that a client is
                // selected.
                LoginCommand.RaiseCanExecuteChanged();
            }
            catch (Exception e)
            {
                Logger.Log(AnalyticsName.Environment, Localizer.GetText("Msg_ScopeLoadFailed"), e, LogPriority.High);

                await ShowExceptionAsync(e, Localizer.GetText("Msg_ScopeLoadFailed"));
                Clients = null;
            }
            finally
            {
                SetIsNotBusy();
                // Loading flips the busy state, so the selection state is refreshed on every path.
                RaisePropertyChanged(nameof(CanSelectScope));
            }
            // Reports false whenever the list ended up null or empty, including after an
            // exception.
            if (Clients == null || !Clients.Any())
            {
                Logger.Log(AnalyticsName.Environment, "No client was loaded for scope " + SelectedScope?.Name + ".");
                return false;
            }

            return true;
        }

        private async Task _DeleteDeprecatedEnvironments()
        {
            // When there are deprecated offline environments, the user is asked whether to delete
            // them, and their scope names are listed comma-joined, such as "A,B". On yes, they are
            // deleted one after another inside a busy state.
            var depr = _environmentService.Value.GetDeprecatedOfflineEnvironments();
            if (depr != null && depr.Count > 0)
            {
                string scopeNames = string.Join(",", depr.Select(t=> t.Scope.Name).ToArray());
                var answ = await ShowDialogAsync(Localizer.GetText("Dlg_DeprecatedScopesHeader"), Localizer.GetText("Dlg_DeprecatedScopesQuestion", scopeNames), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));
                if (answ)
                {
                    SetIsBusy(Localizer.GetText("Bsy_Deleting"));
                    foreach (var item in depr)
                    {
                        await _environmentService.Value.DeleteEnvironmentAsync(item);
                    }
                    SetIsNotBusy();
                }
            }
        }

        /// <summary>
        /// An async void navigation hook. It checks push notification permissions, initializes the
        /// environment and loads the user. With an existing environment it logs in automatically;
        /// otherwise it only enables the Login button.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            _notificationService.CheckPushNotificationPermissions();
            await _environmentService.Value.Initialize();
            _SetUser();
            if (_environmentService.Value.CurrentEnvironment != null)
            {
                LoginCommand.Execute();
            }
            else
            {
                CanLogin = true;
            }
        }

        private void _SetUser()
        {
            // Reads the current user from the user service and raises CanLogoutAtStart, which
            // depends on that user's Id.
            UserInfo = _userService.CurrentUser;
            RaisePropertyChanged(nameof(CanLogoutAtStart));
        }

        public override void Destroy()
        {
            // Clearing the cached commands makes each command getter build a new command on its
            // next access.
            _loginCommand = null;
            _logoutCommand = null;
            _continueCommand = null;
            _exitCommand = null;
            base.Destroy();
        }
    }
}
