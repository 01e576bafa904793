/*
 * Backs the main menu page: it loads the menu items, shows user, version and environment text, and
 * mirrors data synchronization into two bindable progress bars, one for the whole run and one for
 * the current stage. A sync starts from SyncCommand, from the retry button after a failure, or
 * from the connectivity handler when a connection returns. Progress and outcome arrive through
 * aggregator events subscribed in OnAppearing. Each handler re-reads the sync service's
 * IsSynchronizing and then updates or clears the bars. The shared flags decide the status text,
 * whether a reconnection starts a sync, and whether attachment-only activity hides the progress
 * bar.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using MenuItem = ALTEVO.CALLAREL.Client.Models.MenuItem;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class MainPageViewModel:BaseViewModel
    {
        #region Private variables

        private readonly ILocalEnvironmentService _environmentService;
        private readonly ISyncService _syncService;
        private readonly IApplicationSettings _applicationSettings;
        private readonly IAppInfo _appInfo;

        /// <summary>
        /// Set true when SyncAllAsync throws or a DataSyncFailedEvent arrives, and reset only when
        /// a sync attempt passes the online check. While true, SyncInfo shows the failure text and
        /// _HandleDataSyncEnded shows no success toast.
        /// </summary>
        private bool _isCurrentSyncFailed;
        /// <summary>
        /// True only while the connectivity handler is calling SyncCommand.Execute.
        /// _SyncCommandExecute reads it to pass false to SyncAllAsync, and
        /// _OpenVersionInfoCommandExecute returns early while it is set.
        /// </summary>
        private bool _isConnectivityChanged;
        /// <summary>
        /// Set while an iOS outage is being handled, so an outage event that arrives during the
        /// awaited cancel returns early instead of cancelling again.
        /// </summary>
        private bool _isHandlingNetworkOutage;
        /// <summary>
        /// Set after an attachment-syncing event with a non-empty id. While set, further syncing
        /// events are ignored and the progress bar stays hidden. Only an empty id in
        /// OnAttachmentSynced clears it.
        /// </summary>
        private bool _isOnlyAttachmentsSyncing;
        /// <summary>
        /// Records that the last connectivity event reported no connection. An automatic sync needs
        /// this to be true first, so the app must see an outage before a reconnection starts a
        /// sync.
        /// </summary>
        private bool _isWithoutConnection;

        /// <summary>
        /// The event objects are resolved once in the constructor but are only subscribed in
        /// OnAppearing.
        /// </summary>
        private readonly DataSyncStartedEvent _dataSyncStartedEvent;
        private readonly DataSyncEndedEvent _dataSyncEndedEvent;
        private readonly DataSyncFailedEvent _dataSyncFailedEvent;
        private readonly AttachmentsSyncedEvent _attachmentsSyncedEvent;
        private readonly AttachmentsSyncingEvent _attachmentsSyncingEvent;
        private readonly LanguageChangedEvent _languageChangedEvent;
        private readonly DataSyncCounterChanged _dataSyncCounterChangedEvent;
        private readonly MenuSettingsChangedEvent _menuSettingsChangedEvent;
        private readonly IEnvironmentChecker _environmentChecker;

        private UserInfo _userInfo;

        private bool _isSynchronizing;

        private bool _isSyncProgressVisible;

        /// <summary>
        /// The Stage fields describe the current stage of a sync and the fields below describe the
        /// whole run. While a maximum is 0, its bar shows its indeterminate flag instead of a
        /// value.
        /// </summary>
        private double _syncProgressStageMinimum;
        private double _syncProgressStageMaximum;
        private double _syncProgressStage;
        private bool _isIndeterminateStage;

        private double _syncProgressMinimum;
        private double _syncProgressMaximum;
        private double _syncProgress;
        private bool _isIndeterminate;

        private DelegateCommand<MenuItem> _menuItemTappedCommand;
        private DelegateCommand _logoutCommand;
        private DelegateCommand _syncCommand;
        private DelegateCommand _exitCommand;
        private DelegateCommand _openVersionInfoCommand;
        #endregion

        /// <summary>
        /// The first four dependencies throw ArgumentNullException when null. Events are fetched
        /// here so OnAppearing can subscribe and store them without looking them up again.
        /// </summary>
        public MainPageViewModel(BaseServices baseServices, IMenuSettings menuSettings, ISyncService syncService, IApplicationSettings applicationSettings, ILocalEnvironmentService environmentService,
            IAppInfo appInfo, IEnvironmentChecker environmentChecker) : base(baseServices)
        {
            MenuSettings = menuSettings ?? throw new ArgumentNullException(nameof(menuSettings));
            _syncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _appInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
            _applicationSettings = applicationSettings.NotNull(nameof(applicationSettings));
            _environmentChecker = environmentChecker.NotNull(nameof(environmentChecker));

            _dataSyncEndedEvent = EventAggr.GetEvent<DataSyncEndedEvent>();
            _dataSyncFailedEvent = EventAggr.GetEvent<DataSyncFailedEvent>();
            _languageChangedEvent = EventAggr.GetEvent<LanguageChangedEvent>();
            _dataSyncStartedEvent = EventAggr.GetEvent<DataSyncStartedEvent>();
            _dataSyncCounterChangedEvent = EventAggr.GetEvent<DataSyncCounterChanged>();
            _menuSettingsChangedEvent = EventAggr.GetEvent<MenuSettingsChangedEvent>();
            _attachmentsSyncedEvent = EventAggr.GetEvent<AttachmentsSyncedEvent>();
            _attachmentsSyncingEvent = EventAggr.GetEvent<AttachmentsSyncingEvent>();
        }

        #region Properties
        /// <summary>
        /// OpenVersionInfoCommand uses this as its CanExecute and observes it for changes.
        /// </summary>
        public bool IsVersionMismatch => _environmentChecker.IsInvalidVersion;

        private IMenuSettings MenuSettings { get; }

        private ObservableCollectionExt<MenuItem> _menuItemsList = new ObservableCollectionExt<MenuItem>();
        public ObservableCollectionExt<MenuItem> MenuItemsList
        {
            get => _menuItemsList;
            set => SetProperty(ref _menuItemsList, value);
        }

        public UserInfo UserInfo
        {
            get => _userInfo;
            set => SetProperty(ref _userInfo, value);
        }

        /// <summary>
        /// Every write, even of the same value, copies the value into IsSyncProgressVisible and
        /// re-raises SyncInfo and IsLastSyncFailed, which are computed from it.
        /// _HandleLanguageChanged relies on this to refresh the localized status text.
        /// </summary>
        public bool IsSynchronizing
        {
            get => _isSynchronizing;
            set
            {
                SetProperty(ref _isSynchronizing, value);
                IsSyncProgressVisible = value;
                RaisePropertyChanged(nameof(SyncInfo));
                RaisePropertyChanged(nameof(IsLastSyncFailed));
            }
        }

        /// <summary>
        /// Can be set false while IsSynchronizing stays true, which hides the progress bar during
        /// attachment-only syncing.
        /// </summary>
        public bool IsSyncProgressVisible
        {
            get => _isSyncProgressVisible;
            set
            {
                SetProperty(ref _isSyncProgressVisible, value);
                RaisePropertyChanged(nameof(SyncInfo));
                RaisePropertyChanged(nameof(IsLastSyncFailed));
            }
        }

        #region SyncProgress

        public double SyncProgressStageMinimum
        {
            get => _syncProgressStageMinimum;
            set => SetProperty(ref _syncProgressStageMinimum, value);
        }

        public double SyncProgressStageMaximum
        {
            get => _syncProgressStageMaximum;
            set => SetProperty(ref _syncProgressStageMaximum, value);
        }

        public double SyncProgressStage
        {
            get => _syncProgressStage;
            set => SetProperty(ref _syncProgressStage, value);
        }

        public bool IsIndeterminateStage
        {
            get => _isIndeterminateStage;
            set => SetProperty(ref _isIndeterminateStage, value);
        }

        public double SyncProgressMinimum
        {
            get => _syncProgressMinimum;
            set => SetProperty(ref _syncProgressMinimum, value);
        }

        public double SyncProgressMaximum
        {
            get => _syncProgressMaximum;
            set => SetProperty(ref _syncProgressMaximum, value);
        }

        public double SyncProgress
        {
            get => _syncProgress;
            set => SetProperty(ref _syncProgress, value);
        }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set => SetProperty(ref _isIndeterminate, value);
        }

        #endregion

        /// <summary>
        /// Checked in order: the syncing text while busy, then the failure text for this session,
        /// then the last complete sync time formatted with the current culture, and finally the
        /// empty-date text when there is no environment or no date.
        /// </summary>
        public string SyncInfo => IsSynchronizing
            ? Localizer.GetText("Bsy_Synchronizing")
            : _isCurrentSyncFailed
                ? Localizer.GetText("Lbl_FullSyncFailed")
                : _environmentService.CurrentEnvironment?.LastCompleteSync?.ToString(
                      DateTimeStringFormats.GeneralDateShortTime, Localizer.CurrentCulture) ??
                  Localizer.GetText("Lbl_FullSyncDateEmpty");

        /// <summary>
        /// Always false while a sync is running, so the failure indicator is hidden during a run; a
        /// missing environment counts as not failed.
        /// </summary>
        public bool IsLastSyncFailed => !IsSynchronizing && (_environmentService.CurrentEnvironment?.IsLastSyncFailed ?? false);

        public string VersionInfo => "AP+ mob. " + _appInfo.VersionString;

        /// <summary>
        /// Joins the scope and client names with " | ". For example, scope "North" and client
        /// "Depot" give "North | Depot".
        /// </summary>
        public string ClientScopeInfo => _environmentService.CurrentEnvironment.Scope.Name + " | " + _environmentService.CurrentEnvironment.Client.Name;

        #region Commands
        /// <summary>
        /// Runs the item's command with a null parameter first, then navigates if a destination is
        /// set, so one item can do both. CanExecute is false once the app has expired.
        /// </summary>
        public DelegateCommand<MenuItem> MenuItemTappedCommand => _menuItemTappedCommand ?? (_menuItemTappedCommand = new DelegateCommand<MenuItem>(
            async item =>
            {
                if (item.Command != null)
                {
                    Logger.LogActivity(ALTEVO.CALLAREL.Client.Logging.Abstractions.AnalyticsName.Command, $"{nameof(MainPageViewModel)} - Menu item {item.Command} tapped");
                    item.Command.Execute(null);
                }

                if (!string.IsNullOrEmpty(item.DestinationPageName))
                {
                    Logger.LogActivity(ALTEVO.CALLAREL.Client.Logging.Abstractions.AnalyticsName.Command, GetType().Name + " - Menu item " + item.DestinationPageName + " tapped");
                    if (item.DestinationPageName == NavigationConstants.SettingsPage)
                    {
                        // A leading slash makes Prism rebuild the navigation stack from this
                        // absolute path, so Settings opens above HomePage instead of being pushed
                        // as a new root.
                        await NavigationService.NavigateToAsync("/MainPage/BaseNavigationPage/HomePage/SettingsPage");
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync("BaseNavigationPage/" + item.DestinationPageName);
                    }
                }
            }, (MenuItem item) => !IsAppExpired));

        public bool IsAppExpired => _environmentService.IsAppExpired();

        /// <summary>
        /// Disabled while busy or synchronizing; ObservesProperty re-evaluates CanExecute whenever
        /// either of those properties changes.
        /// </summary>
        public DelegateCommand LogoutCommand => _logoutCommand
            ?? (_logoutCommand = new DelegateCommand(
                    async () => await _LogoutCommandExecute(),
                    () => !IsBusy && !IsSynchronizing)
                .ObservesProperty(() => IsBusy).ObservesProperty(() => IsSynchronizing));

        /// <summary>
        /// Has no CanExecute predicate, so it is always enabled. The guard at the top of
        /// _SyncCommandExecute is what stops overlapping runs.
        /// </summary>
        public DelegateCommand SyncCommand => _syncCommand ?? (_syncCommand = new DelegateCommand(
                                                          async () => await _SyncCommandExecute()).ObservesProperty(() => IsSynchronizing));

        public DelegateCommand ExitCommand => _exitCommand
            ?? (_exitCommand = new DelegateCommand(async () => await _ExitCommandExecute(), () => !IsBusy && !IsSynchronizing)
                .ObservesProperty(() => IsBusy).ObservesProperty(() => IsSynchronizing));

        public DelegateCommand OpenVersionInfoCommand => _openVersionInfoCommand
            ?? (_openVersionInfoCommand = new DelegateCommand(
                    async () => await _OpenVersionInfoCommandExecute(),
                    () => IsVersionMismatch)
                .ObservesProperty(() => IsVersionMismatch));

        /// <summary>
        /// Only the first error message from the version check is shown.
        /// </summary>
        private async Task _OpenVersionInfoCommandExecute()
        {
            if (_isConnectivityChanged)
            {
                return;
            }
            var result = _environmentChecker.IsValidVersion();
            if (result.IsFailed)
            {
                await ShowInfoAsync(result.Errors.Select(x => x.Message).First());
            }
        }
        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Marks the page busy and resets both bars to indeterminate, checks that the device is
        /// online, then runs the full sync through the service. The finally block returns
        /// everything to zero and determinate, whether the sync succeeded or failed.
        /// </summary>
        private async Task _SyncCommandExecute()
        {
            // Returns at once if this page, the service's full sync or any attachment sync is
            // already running, so a tap, retry or reconnection never starts a second run.
            if (IsSynchronizing || _syncService.IsSynchronizing || _syncService.IsAnyAttachmentSynchronizing)
            {
                return;
            }

            // The chained assignment runs right to left and sets all six progress values to 0.
            SyncProgressMaximum = SyncProgress = SyncProgressMinimum = SyncProgressStageMaximum =
                SyncProgressStage = SyncProgressStageMinimum = 0;
            IsIndeterminateStage = true;
            IsIndeterminate = true;
            // Set before the delay and the online check so the busy state shows at once and
            // repeated taps hit the guard above.
            IsSynchronizing = true;

            // A sync started by the connectivity handler sees _isConnectivityChanged set and
            // passes false; the flag is read before the first await, where the handler clears it.
            var hasConnectivity = !_isConnectivityChanged;

            await Task.Delay(300);

            // When offline, only the busy state is dropped; the progress values stay at the zeros
            // set above.
            if (!await IsOnlineAsync(Localizer.GetText("Dlg_MustBeOnlineForSync")))
            {
                IsSynchronizing = false;
                return;
            }

            Logger.LogActivity(AnalyticsName.Command, $"{nameof(MainPageViewModel)} - Sync");

            try
            {
                _isCurrentSyncFailed = false;

                // The flag is cleared at once so a later manual sync passes true again.
                _isConnectivityChanged = false;

                // The rest of this method, including the finally block that resets bindable
                // properties, resumes on the UI thread.
                await _syncService.SyncAllAsync(hasConnectivity);
            }
            catch (Exception ex)
            {
                // The failure flag is set before IsSynchronizing is written, so the SyncInfo
                // notification raised by that setter already shows the failure text.
                _isCurrentSyncFailed = true;
                IsSynchronizing = false;
                Logger.Log(AnalyticsName.Sync, "Full synchronization failed", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText("Err_SynchronizationFailed"));
            }
            finally
            {
                // Runs after both success and failure, so the bars return to zero even when an
                // event handler has already cleared them.
                IsSynchronizing = false;
                IsIndeterminateStage = IsIndeterminate = false;
                SyncProgressMaximum = SyncProgress = SyncProgressMinimum = SyncProgressStageMaximum =
                    SyncProgressStage = SyncProgressStageMinimum = 0;
            }
        }

        /// <summary>
        /// Updates each bar on its own; a bar becomes determinate only when both its current value
        /// and maximum are present and the maximum is above 0. For example, current 3 and maximum
        /// 10 give a bar at 3 of 10, while maximum 0 or null makes that bar indeterminate with all
        /// values reset to 0.
        /// </summary>
        private void _HandleCounterChanged(DataSyncProgressInfo progressInfo)
        {
            SyncProgressMinimum = 0;
            SyncProgressStageMinimum = 0;

            if (progressInfo.CurrentProgress != null &&
                progressInfo.MaxProgress != null && progressInfo.MaxProgress > 0)
            {
                SyncProgress = progressInfo.CurrentProgress.Value;
                SyncProgressMaximum = progressInfo.MaxProgress.Value;
                IsIndeterminate = false;
            }
            else
            {
                IsIndeterminate = true;
                SyncProgressMaximum = SyncProgress = SyncProgressMinimum = 0;
            }

            if (progressInfo.CurrentStageProgress != null &&
                progressInfo.MaxStageProgress != null && progressInfo.MaxStageProgress > 0)
            {
                SyncProgressStage = progressInfo.CurrentStageProgress.Value;
                SyncProgressStageMaximum = progressInfo.MaxStageProgress.Value;
                IsIndeterminateStage = false;
            }
            else
            {
                IsIndeterminateStage = true;
                SyncProgressStageMaximum = SyncProgressStage = SyncProgressStageMinimum = 0;
            }
        }

        /// <summary>
        /// Returns a completed task straight away and queues the real work on the main thread. The
        /// command therefore finishes before logout runs, and a failing LogoutAsync is only logged,
        /// never shown.
        /// </summary>
        private Task _LogoutCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(MainPageViewModel)} - Logout");
            Device.BeginInvokeOnMainThread(async () =>
            {
                SetIsBusy(Localizer.GetText("Bsy_LoggingOut"));

                try
                {
                    await _environmentService.LogoutAsync();
                }
                catch (Exception ex)
                {
                    Logger.Log(AnalyticsName.LogOut, "Logout failed", ex, LogPriority.High);
                }
                finally
                {
                    SetIsNotBusy();

                    // On iOS the app always closes after logout. Elsewhere the environment setting
                    // chooses between closing and resetting the stack to the login page.
                    if (_environmentService.ExitAfterLougout() || Device.RuntimePlatform == Device.iOS)
                    {
                        await _environmentService.CloseApplicationAsync();
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync("/BaseNavigationPage/LoginPage");
                    }
                }
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// The application closes only when the user confirms with Yes; otherwise nothing happens.
        /// </summary>
        private async Task _ExitCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(MainPageViewModel)} - Exit");

            if (await ShowDialogAsync(Localizer.GetText("Dlg_ExitAppTitle"), Localizer.GetText("Dlg_ExitAppQuestion"),
                Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
            {
                await _environmentService.CloseApplicationAsync();
            }
        }

        private async Task _HandleDataSyncEnded()
        {
            // We need to know if we have been syncing when the sync ended
            // Can be called multiple times during sync session
            var isSynchronizing = IsSynchronizing;
            // Takes the service's flag rather than false, so the page stays busy if the service
            // still reports a running sync.
            IsSynchronizing = _syncService.IsSynchronizing;
            _ClearProgressBars();
            // A toast appears only if this page showed a sync and no failure was recorded. An end
            // event that follows a failure in the same session therefore shows no toast, because
            // the flag stays set until the next attempt.
            if (isSynchronizing && !_isCurrentSyncFailed)
            {
                await ShowToastAsync(Localizer.GetText("Dlg_SyncFinished"), toastType: ToastType.Success);
            }
        }

        /// <summary>
        /// Records the failure, syncs the busy state with the service and clears the bars, then
        /// offers a retry. Both dialogs use the same localized message built from the reason's
        /// description; AppSuspended uses the Info dialog type and every other reason uses Error.
        /// </summary>
        private async Task _HandleDataSyncFailed(SyncFailedReason reason)
        {
            _isCurrentSyncFailed = true;
            IsSynchronizing = _syncService.IsSynchronizing;
            _ClearProgressBars();

            bool tryAgain;
            if (reason == SyncFailedReason.AppSuspended)
            {
                tryAgain = await ShowErrorAsyncOkCancel(Localizer.GetText("Err_SyncFailed",
                        Localizer.GetText(reason.GetDescription())), null,
                    Localizer.GetText("Btn_TryAgain"), Localizer.GetText("Btn_Cancel"), MsgDialogType.Info);
            }
            else
            {

                tryAgain = await ShowErrorAsyncOkCancel(Localizer.GetText("Err_SyncFailed",
                        Localizer.GetText(reason.GetDescription())), null,
                    Localizer.GetText("Btn_TryAgain"), Localizer.GetText("Btn_Cancel"),
                    MsgDialogType.Error);
            }

            if (tryAgain)
            {
                // The retry goes through SyncCommand, whose guard returns at once if a sync is
                // still running.
                SyncCommand.Execute();
            }

            // Raised again after the dialog and any retry have started, so the indicator shows the
            // environment's state at that point.
            RaisePropertyChanged(nameof(IsLastSyncFailed));
        }

        /// <summary>
        /// Sets both bars to zero and determinate; a new sync sets them back to indeterminate in
        /// _SyncCommandExecute.
        /// </summary>
        private void _ClearProgressBars()
        {
            SyncProgressMinimum = 0;
            SyncProgressMaximum = 0;
            SyncProgress = 0;
            IsIndeterminate = false;

            SyncProgressStageMinimum = 0;
            SyncProgressStageMaximum = 0;
            SyncProgressStage = 0;
            IsIndeterminateStage = false;
        }

        private void _HandleDataSyncStarted()
        {
            // Mirrors the service's flag, so the page shows busy for any sync the service reports
            // as running, not only ones started here.
            IsSynchronizing = _syncService.IsSynchronizing;
            _ClearProgressBars();
        }

        private async Task _HandleLanguageChanged()
        {
            // Reloads the menu so item texts use the new language.
            MenuItemsList.Reset(await MenuSettings.GetMenuItemsAsync(MenuGroup.MainPageMenuGroup));
            // Toggling twice leaves IsSynchronizing at its old value, but each write raises
            // SyncInfo and IsLastSyncFailed so the status text is localized again. It also resets
            // IsSyncProgressVisible to IsSynchronizing, which shows the bar again if
            // attachment-only syncing had hidden it.
            IsSynchronizing = !IsSynchronizing;
            IsSynchronizing = !IsSynchronizing;
        }

        private async Task _HandleMenuSettingsChanged()
        {
            MenuItemsList.Reset(await MenuSettings.GetMenuItemsAsync(MenuGroup.MainPageMenuGroup));
        }

        /// <summary>
        /// The reconnection branch runs only after a recorded outage, and only when both the event
        /// and ConnectivityService report a connection. An async method runs synchronously up to
        /// its first await, so _SyncCommandExecute reads the flag set below before it is cleared
        /// again.
        /// </summary>
        private async void _HandleConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (_isWithoutConnection &&
                e.HasInternet() && ConnectivityService.IsConnected())
            {
                _isWithoutConnection = false;
                _isConnectivityChanged = true;
                if (_AllowsConnectionSynchronize())
                {
                    SyncCommand.Execute();
                }

                _isConnectivityChanged = false;
            }
            else if (!e.HasInternet() || !ConnectivityService.IsConnected())
            {
                // On iOS, the first outage cancels a running sync and publishes a NetworkError
                // failure on the main thread, which opens the retry dialog. IsLastSyncFailed is
                // raised again 300 ms later. Other platforms only record the outage.
                if (Device.RuntimePlatform == Device.iOS && !_isWithoutConnection)
                {
                    _isWithoutConnection = true;

                    if (_isHandlingNetworkOutage)
                    {
                        return;
                    }

                    _isHandlingNetworkOutage = true;

                    if (IsSynchronizing)
                    {
                        await _syncService.CancelSyncAsync();
                        MainThread.BeginInvokeOnMainThread(() => EventAggr.GetEvent<DataSyncFailedEvent>().Publish(SyncFailedReason.NetworkError));
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            await Task.Delay(300);
                            RaisePropertyChanged(nameof(IsLastSyncFailed));
                        });
                    }

                    _isHandlingNetworkOutage = false;
                }
                // Recorded on every platform, so the next reconnection can start an automatic
                // sync.
                _isWithoutConnection = true;
            }
        }

        private bool _AllowsConnectionSynchronize()
        {
            // Always returns true, so a sync starts on any restored connection; ViaWifiOrDesktop
            // requires a Wi-Fi or Ethernet profile, and any other setting (Off) never syncs on
            // reconnection.
            if (_applicationSettings.SyncTablesByConnection == SyncByConnectionType.Always)
            {
                return true;
            }

            if (_applicationSettings.SyncTablesByConnection == SyncByConnectionType.ViaWifiOrDesktop)
            {
                // For example, a device with only a Cellular profile gets false, while Cellular
                // plus WiFi gets true.
                if (Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi) ||
                    Connectivity.ConnectionProfiles.Contains(ConnectionProfile.Ethernet))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region Lifecycle

        /// <summary>
        /// The menu and user are loaded once here; the menu is reloaded later only by the language
        /// and menu-settings events.
        /// </summary>
        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            await base.InitializeAsync(parameters);

            MenuItemsList.Reset(await MenuSettings.GetMenuItemsAsync(MenuGroup.MainPageMenuGroup));

            UserInfo = _environmentService.CurrentUser;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Re-read on every navigation to the page, so the busy state matches the service even
            // when no start or end event was handled here.
            IsSynchronizing = _syncService.IsSynchronizing;
        }

        /// <summary>
        /// Aggregator subscriptions are stored through StoreSubscribedEvent on each appearance. The
        /// connectivity handler is attached here and removed in OnDisappearing and Destroy, so it
        /// reacts only while the page is showing. Removing a delegate that is not attached does
        /// nothing.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            StoreSubscribedEvent(_dataSyncStartedEvent, _dataSyncStartedEvent.Subscribe(_HandleDataSyncStarted));

            StoreSubscribedEvent(_dataSyncEndedEvent, _dataSyncEndedEvent.Subscribe(async () => await _HandleDataSyncEnded()));

            StoreSubscribedEvent(_dataSyncFailedEvent, _dataSyncFailedEvent.Subscribe(async (SyncFailedReason x) => await _HandleDataSyncFailed(x)));

            StoreSubscribedEvent(_languageChangedEvent, _languageChangedEvent.Subscribe(async () => await _HandleLanguageChanged()));

            StoreSubscribedEvent(_menuSettingsChangedEvent, _menuSettingsChangedEvent.Subscribe(async () => await _HandleMenuSettingsChanged()));

            StoreSubscribedEvent(_dataSyncCounterChangedEvent, _dataSyncCounterChangedEvent.Subscribe(_HandleCounterChanged));

            ConnectivityService.ConnectivityChanged += _HandleConnectivityChanged;

            StoreSubscribedEvent(_attachmentsSyncedEvent, _attachmentsSyncedEvent.Subscribe(OnAttachmentSynced));

            StoreSubscribedEvent(_attachmentsSyncingEvent, _attachmentsSyncingEvent.Subscribe(OnAttachmentSyncing));
        }

        /// <summary>
        /// The first event marks the page busy. A non-empty id hides the progress bar and switches
        /// to attachment-only mode, where later events are ignored. For example, ids "a" then "b"
        /// give one busy state with a hidden bar, and "b" changes nothing.
        /// </summary>
        private void OnAttachmentSyncing(string id)
        {
            if (_isOnlyAttachmentsSyncing)
            {
                return;
            }

            IsSynchronizing = true;
            if (!id.IsNullOrEmpty())
            {
                IsSyncProgressVisible = false;
                _isOnlyAttachmentsSyncing = true;
            }
        }

        private void OnAttachmentSynced(string id)
        {
            // Only an empty id ends the attachment session; per-item completions keep the busy
            // state. A full sync that runs the attachment stage keeps it until the sync ends.
            if (id.IsNullOrEmpty())
            {
                IsSynchronizing = _syncService.IsSynchronizing;
                _isOnlyAttachmentsSyncing = false;
            }
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            ConnectivityService.ConnectivityChanged -= _HandleConnectivityChanged;
        }

        public override void Destroy()
        {
            // Detached here as well as in OnDisappearing, so the handler is gone even if the page
            // is destroyed without disappearing first.
            ConnectivityService.ConnectivityChanged -= _HandleConnectivityChanged;
            // Clearing the cached commands makes their getters build new instances if they are
            // read again.
            _exitCommand = null;
            _logoutCommand = null;
            _menuItemTappedCommand = null;
            _syncCommand = null;
            base.Destroy();
        }

        #endregion
    }
}
