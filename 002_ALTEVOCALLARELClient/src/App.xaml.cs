/*
 * Bootstraps the Prism application: RegisterTypes fills the DryIoc container with services,
 * Xamarin.Essentials wrappers, dialogs, popups and region views, then OnInitialized registers the
 * Syncfusion license, loads the XAML, applies the theme, starts App Center and navigates to the
 * version check page. Lifecycle overrides write start and end markers through the resolved
 * IAnalyticLogger and set or clear the sync service's sleep flag, and OnSleep also publishes a
 * logger flush event. App Center crash events are written to the same logger, and a crash in the
 * previous session raises a localized alert. The remaining members expose the home navigation URI,
 * an exit-confirmation rule derived from the current page structure, and app shutdown through
 * ILocalEnvironmentService.
 */
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views;
using ALTEVO.CALLAREL.Client.Views.Dialog;
using ALTEVO.CALLAREL.Client.Navigation.RegionAdapters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Services;
using Prism.Regions;
using Prism.Regions.Adapters;
using Prism.Events;
using ALTEVO.CALLAREL.Client.Navigation;
using System;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Logging;
using Microsoft.AppCenter;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ALTEVO.CALLAREL.Client.Extensions;
using FluentResults;
using ALTEVO.CALLAREL.Client.Services;
using Xamarin.Essentials.Interfaces;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using Rg.Plugins.Popup.Navigation;
using Prism.Navigation.Xaml;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels.Dialog;
using System.Reflection;
using ALTEVO.CALLAREL.Client.Views.Popups;
using ALTEVO.CALLAREL.Client.ViewModels.Popups;
using Prism.Plugin.Popups;
using ALTEVO.CALLAREL.Client.Styles;
using Syncfusion.Licensing;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Per-platform App Center app secrets, joined into one "uwp=...;android=...;ios=..."
        /// string in _StartAppCenterServices so App Center picks the key for the running platform.
        /// </summary>
        private const string uwpAppCenterKey = "YOUR_UWP_APPCENTER_KEY";
        private const string droidAppCenterKey = "YOUR_ANDROID_APPCENTER_KEY";
        private const string iosAppCenterKey = "YOUR_IOS_APPCENTER_KEY";

        /// <summary>
        /// License key passed to SyncfusionLicenseProvider.RegisterLicense at the start of
        /// OnInitialized.
        /// </summary>
        private const string syncfusionLicense = "YOUR_SYNCFUSION_LICENSE_KEY";

        /// <summary>
        /// The initializer lets each platform project add its own registrations to the container;
        /// it is null when a platform supplies none.
        /// </summary>
        public App(IPlatformInitializer initializer = null) : base(initializer)
        {
        }

        /// <summary>
        /// Derived from Application
        /// This is where you should put code that is relevant to the app starting up very early in its lifecycle (before the app is created).
        /// </summary>
        protected override void OnStart()
        {
            // Resolved before base.OnStart so the start marker is logged even if the base call
            // throws.
            var analyticLogger = this.Container.Resolve<IAnalyticLogger>();
            analyticLogger.Log(AnalyticsName.OnStart, "Client.OnStart.Start");

            base.OnStart();

            analyticLogger.Log(AnalyticsName.OnStart, "Client.OnStart.End");
        }

        /// <summary>
        /// Prism calls this after RegisterTypes, so every service resolved here and in later
        /// handlers is already registered.
        /// </summary>
        protected override void OnInitialized()
        {
            try
            {
                // Registered before InitializeComponent so the license is in place before any
                // Syncfusion control in the XAML resources is created.
                SyncfusionLicenseProvider.RegisterLicense(syncfusionLicense);
                InitializeComponent();

                SetupTheme();

                // Subscribed after SetupTheme so the user's stored choice is applied first and
                // only later OS theme switches go through OnRequestedThemeChanged.
                Current.RequestedThemeChanged += OnRequestedThemeChanged;

                this._StartAppCenterServices();

                // Relative navigation to the version check page, which becomes the first page
                // shown after startup.
                NavigationService.NavigateAsync("VersionCheckPage");
            }
            catch (Exception ex)
            {
                // A failure at any step is logged rather than rethrown, so the steps after it,
                // including navigation, are skipped.
                this.Container.Resolve<IAnalyticLogger>().Log(AnalyticsName.Error, "Client.OnInitialized failed", ex.ToString());
            }


        }

        /// <summary>
        /// Derived from Application
        /// This is were you should put code that is called as the application is going into the background
        /// </summary>
        protected override void OnSleep()
        {
            var analyticLogger = this.Container.Resolve<IAnalyticLogger>();
            analyticLogger.Log(AnalyticsName.OnSleep, "Client.OnSleep.Start");

            base.OnSleep();

            // The flag is set after base.OnSleep and cleared again in OnResume, so the sync
            // service can tell whether the app is in the background.
            var syncService = this.Container.Resolve<ISyncService>();
            if (syncService != null)
                syncService.IsAppOnSleep = true;

            //Publish log buffer flush event
            var eventAggregator = this.Container.Resolve<IEventAggregator>();
            // Subscribers of FlushBufferedLoggerEvent get the chance to write out buffered entries
            // before the app goes to the background; with no subscriber nothing is flushed.
            eventAggregator?.GetEvent<FlushBufferedLoggerEvent>().Publish();

            analyticLogger.Log(AnalyticsName.OnSleep, "Client.OnSleep.End");
        }

        /// <summary>
        /// Derived from Application
        /// This is were you should put logic that needs to run when the app starts up or comes to the forground.
        /// </summary>
        protected override void OnResume()
        {
            var analyticLogger = this.Container.Resolve<IAnalyticLogger>();
            analyticLogger.Log(AnalyticsName.OnResume, "Client.OnResume.Start");

            base.OnResume();

            var syncService = this.Container.Resolve<ISyncService>();
            // Clears the flag that OnSleep set, so syncing treats the app as being in the
            // foreground again.
            if (syncService != null)
                syncService.IsAppOnSleep = false;

            analyticLogger.Log(AnalyticsName.OnResume, "Client.OnResume.End");
        }

        /// <summary>
        /// Register Services routine
        /// </summary>
        /// <param name="containerRegistry"></param>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // bool.TryParse("False") always succeeds with useMocked = false, so the block only
            // depends on the "InitalModeSetUp" preference: on the first launch it stores false for
            // the mocked-services key and marks setup as done, and on later launches the stored
            // value is left as it is.
            if (!Preferences.Get("InitalModeSetUp", false) && bool.TryParse("False", out bool useMocked))
            {
                Preferences.Set(AppConstants.UseMockedServicesPreferencesKey, useMocked);
                Preferences.Set("InitalModeSetUp", true);
            }

            // The mock-mode preference is written before the service registrations, so any
            // registration that reads it sees a value even on the first launch.
            _RegisterServices(containerRegistry);
            _RegisterXamarinEssentials(containerRegistry);
            _RegisterAzureServices(containerRegistry);
            _RegisterNavigation(containerRegistry);
            _RegisterDialogs(containerRegistry);
            _RegisterRegions(containerRegistry);
        }

        /// <summary>
        /// Register Xamarin Essentials
        /// </summary>
        /// <param name="container"></param>
        private void _RegisterXamarinEssentials(IContainerRegistry container)
        {
            // Each Essentials implementation is bound to its interface so consumers depend only on
            // the interface; Prism's Register is transient, so every resolve creates a new
            // instance.
            container.Register<IClipboard, Xamarin.Essentials.Implementation.ClipboardImplementation>();
            container.Register<IConnectivity, Xamarin.Essentials.Implementation.ConnectivityImplementation>();
            container.Register<IDeviceInfo, Xamarin.Essentials.Implementation.DeviceInfoImplementation>();
            container.Register<IAppInfo, Xamarin.Essentials.Implementation.AppInfoImplementation>();
            container.Register<IPreferences, Xamarin.Essentials.Implementation.PreferencesImplementation>();
            container.Register<ISecureStorage, Xamarin.Essentials.Implementation.SecureStorageImplementation>();
            container.Register<ILauncher, Xamarin.Essentials.Implementation.LauncherImplementation>();
            container.Register<IFilePicker, Xamarin.Essentials.Implementation.FilePickerImplementation>();
            container.Register<IEmail, Xamarin.Essentials.Implementation.EmailImplementation>();
            container.Register<ISms, Xamarin.Essentials.Implementation.SmsImplementation>();
            container.Register<IMap, Xamarin.Essentials.Implementation.MapImplementation>();

            container.Register<IPermissionsExt, PermissionsExt>();
            container.Register<IPreferencesExtended, PreferencesExtended>();
        }

        /// <summary>
        /// Register Dialogs
        /// </summary>
        /// <param name="container"></param>
        private void _RegisterDialogs(IContainerRegistry container)
        {
            //Popups
            container.RegisterPopupNavigationService();
            // The popup navigation and dialog services come from Prism.Plugin.Popups and back the
            // popup views registered below.
            container.RegisterPopupDialogService();

            //Modal dialogs
            container.RegisterDialog<MsgDialogView, MsgDialogViewModel>();
            // Dialog views are opened by name through Prism's dialog service, each paired with its
            // view model.
            container.RegisterDialog<PromptView, PromptViewModel>();
            container.RegisterDialog<SaveFileDialogView, SaveFileDialogViewModel>();

            // Popups are registered for navigation so they can be opened by name through the popup
            // navigation service.
            container.RegisterForNavigation<ContactPopupView, ContactPopupViewModel>();
            container.RegisterForNavigation<EditorPopupView, EditorPopupViewModel>();
            container.RegisterForNavigation<SortPopupView, SortPopupViewModel>();
            container.RegisterForNavigation<MenuPopupView, MenuPopupViewModel>();
            container.RegisterForNavigation<RejectTaskPopupView, RejectTaskPopupViewModel>();
            container.RegisterForNavigation<SelectWarehousePopupView, SelectWarehousePopupViewModel>();
            container.RegisterForNavigation<CopyWorkingTimePopupView, CopyWorkingTimePopupViewModel>();
            container.RegisterForNavigation<TransferWorkingTimePage, TransferWorkingTimeViewModel>();
            container.RegisterForNavigation<SearchCustomerPopupView, SearchCustomerViewModel>();
            container.RegisterForNavigation<SearchReferenceOrderPopupView, SearchReferenceOrderViewModel>();
            container.RegisterForNavigation<SearchServiceSystemPopupView, SearchServiceSystemViewModel>();
            container.RegisterForNavigation<SelectWorkingMaterialPopupView, SelectWorkingMaterialViewModel>();
        }

        /// <summary>
        /// Register Regions
        /// </summary>
        /// <param name="container"></param>
        private void _RegisterRegions(IContainerRegistry container)
        {
            // Region services must be registered before the adapter mapping below, because the
            // mapping resolves RegionAdapterMappings from the container.
            container.RegisterRegionServices();
            // Maps Syncfusion's SfTabView to SfTabViewRegionAdapter so a tab view can act as a
            // Prism region host.
            Container.Resolve<RegionAdapterMappings>().RegisterMapping<Syncfusion.XForms.TabView.SfTabView, SfTabViewRegionAdapter>();
            
            //Navigation for private regions must be defined here
            container.RegisterForRegionNavigation<WorkingTimeListContentView, WorkingTimeListViewModel>();
            // Each content view is navigated into a region by name, with its view model paired by
            // this registration.
            container.RegisterForRegionNavigation<ProtocolListContentView, ProtocolListViewModel>();
            container.RegisterForRegionNavigation<NotesContentView, NotesViewModel>();
            container.RegisterForRegionNavigation<DocumentListContentView, DocListViewModel>();
            container.RegisterForRegionNavigation<CheckListContentView, CheckListViewModel>();
            container.RegisterForRegionNavigation<ServiceCodeListContentView, ServiceCodeListViewModel>();
            container.RegisterForRegionNavigation<MaterialListContentView, MaterialListViewModel>();
            container.RegisterForRegionNavigation<CoworkerListContentView, CoworkerListViewModel>();
            container.RegisterForRegionNavigation<AssistantListContentView, AssistantListViewModel>();
        }

        #region App Center Analytics and Crashes

        /// <summary>
        /// Always returns true, so the App Center block in _StartAppCenterServices runs on every
        /// start.
        /// </summary>
        private bool _CrashLoggingEnabled()
        {
            return true;
        }

        /// <summary>
        /// Start Analytics and Crash Logging
        /// </summary>
        private void _StartAppCenterServices()
        {
            if (_CrashLoggingEnabled())
            {
                AppCenter.Start("uwp=" + uwpAppCenterKey + ";android=" + droidAppCenterKey + ";ios=" + iosAppCenterKey, typeof(Analytics), typeof(Crashes));
                // Analytics and crash reporting are enabled explicitly after AppCenter.Start; the
                // returned tasks are not awaited.
                Analytics.SetEnabledAsync(true);
                Crashes.SetEnabledAsync(true);
                Crashes.SendingErrorReport += _SendingErrorReportHandler;
                Crashes.FailedToSendErrorReport += _FailedToSendErrorReportHandler;
                // The continuation runs off the UI thread, which is why _HandlePreviousCrash
                // switches to the main thread before showing its alert.
                Crashes.HasCrashedInLastSessionAsync().ContinueWith(hasCrashed =>
                {
                    if (hasCrashed.Result)
                        _HandlePreviousCrash();
                });
            }
        }

        /// <summary>
        /// Logs all unhandled (crashes) exceptions heppening within entire application 
        /// </summary> 
        private void _SendingErrorReportHandler(object sender, SendingErrorReportEventArgs e)
        {
            // The null-conditional guards against event args without a report; only a present
            // report gets its stack trace logged, as a critical, high-priority event.
            ErrorReport report = e?.Report;
            if (report != null)
                this.Container.Resolve<IAnalyticLogger>().Log(AnalyticsName.UnhandledException, report.StackTrace, LogType.Event, LogLevel.Critical, LogPriority.High);
        }

        /// <summary>
        /// Asks the user on the main thread whether to send the crash report and forwards the
        /// answer to Crashes.NotifyUserConfirmation; it returns true at once, before the user has
        /// answered.
        /// </summary>
        private bool _CrashConfirmationHandler()
        {
            //Show dialog to confirm that the user wants the logs to be sent to the support team
            Device.BeginInvokeOnMainThread(() =>
            {
                Current.MainPage.DisplayActionSheet("Crash detected. Send anonymous crash report?", null, null, "Send", "Always Send", "Don't Send").ContinueWith(arg =>
                {
                    UserConfirmation response;

                    // Any answer other than "Always Send" or "Send", including a dismissed sheet,
                    // maps to DontSend.
                    if (arg.Result == "Always Send")
                        response = UserConfirmation.AlwaysSend;
                    else if (arg.Result == "Send")
                        response = UserConfirmation.Send;
                    else
                        response = UserConfirmation.DontSend;

                    Crashes.NotifyUserConfirmation(response);
                });
            });
            return true;
        }

        /// <summary>
        /// Logs exceptions happening within Analytics and Crash has failed io send the error report
        /// </summary> 
        private void _FailedToSendErrorReportHandler(object sender, FailedToSendErrorReportEventArgs e)
        {
            ErrorReport report = e?.Report;
            if (report != null)
            {
                // Logged as a normal error with the report's stack trace as detail, unlike the
                // critical event in _SendingErrorReportHandler.
                this.Container.Resolve<IAnalyticLogger>().Log(AnalyticsName.Error, "Failed to send crash log", report.StackTrace);
            }
        }

        /// <summary>
        /// Handle crash in the previous session
        /// </summary> 
        private void _HandlePreviousCrash()
        {
            // Resolved before dispatching, and the texts are looked up by the keys for title,
            // message and button.
            var localizer = this.Container.Resolve<ILocalizer>();
            Device.BeginInvokeOnMainThread(() =>
            {
                Current.MainPage.DisplayAlert(localizer.GetText("Dlg_CrashAlertTitle"), localizer.GetText("Dlg_CrashAlertText"), localizer.GetText("Dlg_OK"));
            });
        }

        #endregion

        #region Style

        public void SetupTheme()
        {
            // Applies the theme the user picked, as returned by StyleHelper.GetThemeChoosedByUser.
            StyleHelper.SetTheme(StyleHelper.GetThemeChoosedByUser());
        }

        private void OnRequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
        {
            // Forwards the OS's newly requested theme to StyleHelper.HandleOsThemeChange.
            StyleHelper.HandleOsThemeChange(e.RequestedTheme);
        }
        #endregion Style

        public string RootHomePageNavigationUri
        {
            // The leading slash makes this an absolute Prism navigation URI, which replaces the
            // whole page stack with MainPage, then BaseNavigationPage, then HomePage.
            get { return "/MainPage/BaseNavigationPage/HomePage"; }
        }

        public bool PromptToConfirmExit
        {
            get
            {
                // Any MainPage type not matched below keeps this default, so no confirmation is
                // asked for.
                bool promptToConfirmExit = false;

                if (MainPage is ContentPage)
                {
                    promptToConfirmExit = true;
                }
                else if (MainPage is MasterDetailPage masterDetailPage && masterDetailPage.Detail is NavigationPage detailNavigationPage)
                {
                    // With a master-detail root, the prompt is shown only when the detail's
                    // current page is HomePage.
                    return detailNavigationPage.CurrentPage is HomePage;
                }
                else if (MainPage is NavigationPage mainNavigationPage)
                {
                    // With a tabbed page inside the navigation page, the selected tab's stack
                    // decides; for example a stack of 1 page gives true, while 2 pages give false
                    // because a back step is still possible.
                    if (mainNavigationPage.CurrentPage is TabbedPage currentTabbedPage && currentTabbedPage.CurrentPage is NavigationPage currentTabNavigationPage)
                        promptToConfirmExit = currentTabNavigationPage.Navigation.NavigationStack.Count <= 1;
                    else
                        promptToConfirmExit = mainNavigationPage.Navigation.NavigationStack.Count <= 1;
                }
                else if (MainPage is TabbedPage mainTabbedPage && mainTabbedPage.CurrentPage is NavigationPage mainTabNavigationPage)
                {
                    promptToConfirmExit = mainTabNavigationPage.Navigation.NavigationStack.Count <= 1;
                }

                return promptToConfirmExit;
            }
        }

        public async Task ExitAppAsync()
        {
            // Closing is delegated to the platform's ILocalEnvironmentService resolved through the
            // global ContainerLocator.
            await ContainerLocator.Container.Resolve<ILocalEnvironmentService>()?.CloseApplicationAsync();
        }
    }
}
