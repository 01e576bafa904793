/*
 * Fills the Prism container in three groups, each a private method that takes the
 * IContainerRegistry. _RegisterServices binds shared infrastructure, the settings objects and the
 * feature services, then binds one of two implementation sets for the data services depending on a
 * stored preference. _RegisterAzureServices binds the cloud clients, sync handling and the generic
 * repositories. _RegisterNavigation gives each page a navigation key and a view model. Most
 * service bindings are singletons, so every resolve returns the same object; plain Register
 * entries build a new object on each resolve.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Authentication.AAD;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Activities;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Logging;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Mocks.Services;
using ALTEVO.CALLAREL.Client.Mocks.Services.Attachments;
using ALTEVO.CALLAREL.Client.Mocks.Services.Attendance;
using ALTEVO.CALLAREL.Client.Mocks.Services.Coworkers;
using ALTEVO.CALLAREL.Client.Mocks.Services.Filters;
using ALTEVO.CALLAREL.Client.Mocks.Services.Settings;
using ALTEVO.CALLAREL.Client.Mocks.Services.Stock;
using ALTEVO.CALLAREL.Client.Mocks.ViewModels;
using ALTEVO.CALLAREL.Client.Mocks.Views;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.Activities;
using ALTEVO.CALLAREL.Client.Services.Attachments;
using ALTEVO.CALLAREL.Client.Services.Attendance;
using ALTEVO.CALLAREL.Client.Services.Calendar;
using ALTEVO.CALLAREL.Client.Services.Coworkers;
using ALTEVO.CALLAREL.Client.Services.Email;
using ALTEVO.CALLAREL.Client.Services.Filters;
using ALTEVO.CALLAREL.Client.Services.Media;
using ALTEVO.CALLAREL.Client.Services.MyTasks;
using ALTEVO.CALLAREL.Client.Services.PushNotifications;
using ALTEVO.CALLAREL.Client.Services.ServiceRequest;
using ALTEVO.CALLAREL.Client.Services.Settings;
using ALTEVO.CALLAREL.Client.Services.Stock;
using ALTEVO.CALLAREL.Client.Services.SystemRequirements;
using ALTEVO.CALLAREL.Client.Upgrade;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.Attachments;
using ALTEVO.CALLAREL.Client.ViewModels.Popups;
using ALTEVO.CALLAREL.Client.ViewModels.Search;
using ALTEVO.CALLAREL.Client.ViewModels.Settings;
using ALTEVO.CALLAREL.Client.ViewModels.TestsUI;
using ALTEVO.CALLAREL.Client.Views;
using ALTEVO.CALLAREL.Client.Views.Popups;
using ALTEVO.CALLAREL.Client.Views.Search;
using ALTEVO.CALLAREL.Client.Views.TestsUI;
using ALTEVO.SnapshotService.Client.Contracts;
using FFImageLoading;
using Prism.Ioc;
using Prism.Mvvm;
using WELDAVIK.Cloud.Extention.Client.Cache;
using WELDAVIK.Cloud.Extention.Client.Contracts;
using WELDAVIK.Discovery.Client;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using WELDAVIK.FileService.Client;
using WELDAVIK.Licensing.Client;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client
{
    /// <summary>
    /// The registrations RegisterTypes calls: services (the mocked ones when the UseMockedServices preference is set),
    /// the cloud and data-access services, and the pages with their view models under the names the code navigates by.
    /// The platform registers its own services (ICloseApp, IVersionInfo, IAADPlatformAuthenticator, ...) through its
    /// IPlatformInitializer.
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Binds the infrastructure, settings and feature services first, then the data-service set
        /// chosen by the preference. RegisterSingleton gives one instance per container; Register
        /// gives a new instance per resolve.
        /// </summary>
        private void _RegisterServices(IContainerRegistry container)
        {
            // Localization, logging, analytics and application commands are singletons, so every
            // consumer works with the same object and whatever state it keeps.
            container.RegisterSingleton<ILocalizer, ResxLocalizer>();
            container.RegisterSingleton<ILoggerFactory, LoggerFactory>();
            container.RegisterSingleton<IAnalyticLogger, LoggingMachine>();
            // INavigationManager and BaseServices are transient: each resolve builds a new object,
            // so two consumers that ask for one never share it.
            container.Register<INavigationManager, Navigation.NavigationService>();
            container.Register<BaseServices>();
            container.RegisterSingleton<IApplicationCommands, ApplicationCommands>();
            // FFImageLoading keeps its own static ImageService.Instance. Registering that existing
            // object means the container hands it out as it is and never constructs another.
            container.RegisterInstance<IImageService>(ImageService.Instance);

            // Each settings interface is a singleton, so every consumer reads and writes the same
            // settings object for as long as the container lives.
            container.RegisterSingleton<IApplicationSettings, ApplicationSettings>();
            container.RegisterSingleton<ISortSettings, SortSettings>();
            container.RegisterSingleton<IMyTaskSettings, MyTaskSettings>();
            container.RegisterSingleton<IWorkingTimeSettings, WorkingTimeSettings>();
            container.RegisterSingleton<IMaterialSettings, MaterialSettings>();
            container.RegisterSingleton<IStockSettings, StockSettings>();
            container.RegisterSingleton<IServiceRequestSettings, ServiceRequestSettings>();
            container.RegisterSingleton<IProtocolSettings, ProtocolSettings>();
            container.RegisterSingleton<IMediaServiceSettings, MediaServiceSettings>();
            container.RegisterSingleton<IEmailSettings, EmailSettings>();
            container.RegisterSingleton<ICalendarSettings, CalendarSettings>();
            container.RegisterSingleton<IAttendanceSettings, AttendanceSettings>();
            container.RegisterSingleton<IVacationSettings, VacationSettings>();

            // Feature services are mostly singletons; the map and code-scan services below are the
            // only transient ones in this group.
            container.RegisterSingleton<ICalendarService, CalendarService>();
            container.RegisterSingleton<IMediaService, MediaService>();
            container.RegisterSingleton<IFileNameService, FileNameService>();
            container.RegisterSingleton<IInfoService, InfoService>();
            container.RegisterSingleton<ISnapshotService, Services.SnapshotService>();
            container.RegisterSingleton<INotificationService, NotificationService>();
            container.RegisterSingleton<IEmailTemplateProvider, EmailTemplateProvider>();
            // Unlike their neighbours, IMapService and ICodeScanService are transient: each
            // resolve creates a fresh instance.
            container.Register<IMapService, MapService>();
            container.Register<ICodeScanService, CodeScanService>();
            container.RegisterSingleton<IThreadManagerService, ThreadManagerService>();
            container.RegisterSingleton<IProtocolDataService, ProtocolDataService>();
            container.RegisterSingleton<IProtocolBuilder, ProtocolBuilder>();
            container.RegisterSingleton<IEnvironmentChecker, EnvironmentCheckerService>();
            container.RegisterSingleton<ITestService, TestService>();
            container.RegisterSingleton<ILicenseService, LicenseService>();
            // This factory lets the upgrade providers be passed to the UpgradeService constructor
            // as one list. The lambda runs on the first resolve of IUpgradeService, and its result
            // is then kept as the singleton. IVersionInfo comes from the platform registrations
            // and IMobileServiceClientFactory from _RegisterAzureServices, so both only need to be
            // registered before that first resolve. Providers are resolved by their concrete types
            // and listed in the order written, from U2_28_000 to U2_40_000. A provider that is not
            // in this list is never handed to UpgradeService.
            container.RegisterSingleton<IUpgradeService>(p => new UpgradeService(
                p.Resolve<IAppInfo>(), p.Resolve<IPreferencesExtended>(), p.Resolve<IAnalyticLogger>(), p.Resolve<IVersionInfo>(),
                p.Resolve<IConnectivity>(), p.Resolve<IMobileServiceClientFactory>(), new List<IUpgradeProvider>
                {
                    p.Resolve<U2_28_000>(), p.Resolve<U2_29_000>(), p.Resolve<U2_30_001>(), p.Resolve<U2_31_000>(),
                    p.Resolve<U2_32_000>(), p.Resolve<U2_33_000>(), p.Resolve<U2_34_000>(), p.Resolve<U2_35_000>(),
                    p.Resolve<U2_36_000>(), p.Resolve<U2_37_000>(), p.Resolve<U2_38_000>(), p.Resolve<U2_39_000>(),
                    p.Resolve<U2_40_000>()
                }));

            // The preference is read once, at registration time; when nothing is stored, the
            // default false selects the real services. Changing the stored value has no effect on
            // a container that is already filled. Both branches bind the same forty interfaces, so
            // an interface added to one branch has to be added to the other, or it has no binding
            // in that mode.
            if (Preferences.Get(AppConstants.UseMockedServicesPreferencesKey, false))
            {
                // Mock branch: every data service, settings provider and filter service is
                // registered as a singleton.
                container.RegisterSingleton<IAppSettingsProvider, MockAppSettingsProvider>();
                container.RegisterSingleton<IAttachmentSettings, MockAttachmentSettings>();
                container.RegisterSingleton<IMenuSettings, MockMenuSettings>();
                container.RegisterSingleton<ITabSettings, MockTabSettings>();
                container.RegisterSingleton<ILocalEnvironmentService, MockEnvironmentService>();
                container.RegisterSingleton<IUserService, MockUserService>();
                container.RegisterSingleton<ISettingsService, MockSettingsService>();
                container.RegisterSingleton<ISyncService, MockSyncService>();
                container.RegisterSingleton<IEmployeeService, MockEmployeeService>();
                container.RegisterSingleton<IContactService, MockContactService>();
                container.RegisterSingleton<IServiceSystemService, MockServiceSystemService>();
                container.RegisterSingleton<IServiceOrderService, MockServiceOrderService>();
                container.RegisterSingleton<IServiceOrderItemService, MockServiceOrderItemService>();
                container.RegisterSingleton<IMyTaskService, MockMyTaskService>();
                container.RegisterSingleton<IWorkingTimeService, MockWorkingTimeService>();
                container.RegisterSingleton<IExpenseService, MockExpenseService>();
                container.RegisterSingleton<IMaterialService, MockMaterialService>();
                container.RegisterSingleton<IServiceCodeService, MockServiceCodeService>();
                container.RegisterSingleton<ICheckListService, MockCheckListService>();
                container.RegisterSingleton<IActivityService, MockActivityService>();
                container.RegisterSingleton<IServiceRequestService, MockServiceRequestService>();
                container.RegisterSingleton<IProtocolService, MockProtocolService>();
                container.RegisterSingleton<IProtocolTemplateService, MockProtocolTemplateService>();
                container.RegisterSingleton<ISignatureService, MockSignatureService>();
                container.RegisterSingleton<IFileCategoryService, MockFileCategoryService>();
                container.RegisterSingleton<IAttachmentService, MockAttachmentService>();
                container.RegisterSingleton<IActivityAttachmentService, MockActivityAttachmentService>();
                container.RegisterSingleton<IServiceRequestAttachmentService, MockServiceRequestAttachmentService>();
                container.RegisterSingleton<ISystemAttachmentService, MockSystemAttachmentService>();
                container.RegisterSingleton<ICoworkerService, MockCoworkerService>();
                container.RegisterSingleton<IStockService, MockStockService>();
                container.RegisterSingleton<ITimeTrackingService, MockTimeTrackingService>();
                container.RegisterSingleton<IVacationService, MockVacationService>();
                // Here the mock filter services are singletons, so one filter instance is shared
                // by every consumer. In the real branch the same interfaces are transient.
                container.RegisterSingleton<IMyTaskFilterService, MockMyTaskFilterService>();
                container.RegisterSingleton<IAssistantTaskFilterService, MockAssistantTaskFilterService>();
                container.RegisterSingleton<IServiceRequestFilterService, MockServiceRequestFilterService>();
                container.RegisterSingleton<IWorkingTimeFilterService, MockWorkingTimeFilterService>();
                container.RegisterSingleton<IVacationFilterService, MockVacationFilterService>();
                container.RegisterSingleton<IStockListFilterService, MockStockListFilterService>();
                container.RegisterSingleton<IActualStockListFilterService, MockActualStockListFilterService>();
            }
            else
            {
                // Real branch: the settings providers and data services are singletons; the filter
                // services further down are transient.
                container.RegisterSingleton<IAppSettingsProvider, AppSettingsProvider>();
                container.RegisterSingleton<IAttachmentSettings, AttachmentSettings>();
                container.RegisterSingleton<IMenuSettings, MenuSettings>();
                container.RegisterSingleton<ITabSettings, TabSettings>();
                container.RegisterSingleton<ILocalEnvironmentService, LocalEnvironmentService>();
                container.RegisterSingleton<IUserService, UserService>();
                container.RegisterSingleton<ISettingsService, SettingsService>();
                container.RegisterSingleton<ISyncService, SyncService>();
                container.RegisterSingleton<IEmployeeService, EmployeeService>();
                container.RegisterSingleton<IContactService, ContactService>();
                container.RegisterSingleton<IServiceSystemService, ServiceSystemService>();
                container.RegisterSingleton<IServiceOrderService, ServiceOrderService>();
                container.RegisterSingleton<IServiceOrderItemService, ServiceOrderItemService>();
                container.RegisterSingleton<IMyTaskService, MyTaskService>();
                container.RegisterSingleton<IWorkingTimeService, WorkingTimeService>();
                container.RegisterSingleton<IExpenseService, ExpenseService>();
                container.RegisterSingleton<IMaterialService, MaterialService>();
                container.RegisterSingleton<IServiceCodeService, ServiceCodeService>();
                container.RegisterSingleton<ICheckListService, CheckListService>();
                container.RegisterSingleton<IActivityService, ActivityService>();
                container.RegisterSingleton<IServiceRequestService, ServiceRequestService>();
                container.RegisterSingleton<IProtocolService, ProtocolService>();
                container.RegisterSingleton<IProtocolTemplateService, ProtocolTemplateService>();
                container.RegisterSingleton<ISignatureService, SignatureService>();
                container.RegisterSingleton<IFileCategoryService, FileCategoryService>();
                container.RegisterSingleton<IAttachmentService, AttachmentService>();
                container.RegisterSingleton<IActivityAttachmentService, ActivityAttachmentService>();
                container.RegisterSingleton<IServiceRequestAttachmentService, ServiceRequestAttachmentService>();
                container.RegisterSingleton<ISystemAttachmentService, SystemAttachmentService>();
                container.RegisterSingleton<ICoworkerService, CoworkerService>();
                container.RegisterSingleton<IStockService, StockService>();
                container.RegisterSingleton<ITimeTrackingService, TimeTrackingService>();
                container.RegisterSingleton<IVacationService, VacationService>();
                // The filter services are registered with plain Register, so each resolve gets a
                // new instance rather than a shared one.
                container.Register<IMyTaskFilterService, MyTaskFilterService>();
                container.Register<IAssistantTaskFilterService, AssistantTaskFilterService>();
                container.Register<IServiceRequestFilterService, ServiceRequestFilterService>();
                container.Register<IWorkingTimeFilterService, WorkingTimeFilterService>();
                container.Register<IVacationFilterService, VacationFilterService>();
                container.Register<IStockListFilterService, StockListFilterService>();
                container.Register<IActualStockListFilterService, ActualStockListFilterService>();
            }
        }

        /// <summary>
        /// Binds the cloud connection stack (options, cache, AAD login, REST and discovery clients,
        /// file, license and snapshot clients and Graph), then backend request handling, sync,
        /// local storage, the data context and the generic repositories.
        /// </summary>
        private void _RegisterAzureServices(IContainerRegistry container)
        {
            container.RegisterSingleton<ICloudServiceOptions, AzureCloudServiceOptions>();
            // The parameterless factory creates the cache on first resolve, using
            // AppConstants.CacheExpirationDuration as its expiry. As a singleton, this same cache
            // is what the discovery client factory below receives.
            container.RegisterSingleton<ICacheProvider>(() => new InMemoryCache(AppConstants.CacheExpirationDuration));
            // A single AADLoginProvider object is bound under both ILoginProvider<AADAccount> and
            // IDelegateTokenProvider, so the login flow and token delegation work on the same
            // instance. Two separate singleton registrations would create two independent
            // providers.
            container.RegisterManySingleton<AADLoginProvider>(typeof(ILoginProvider<AADAccount>), typeof(IDelegateTokenProvider));
            container.RegisterSingleton<IRestClient, WELDAVIK.Cloud.Extention.Client.RestClient.RestClient>();
            container.RegisterSingleton<IEnvironmentStorage, DiscoveryEnvironmentStorage>();
            // This factory supplies the discovery endpoint and its Azure AD app id from
            // AppConstants, next to parts resolved from the container. The IDelegateTokenProvider
            // resolved here is the shared AADLoginProvider bound above.
            container.RegisterSingleton<IDiscoveryServiceClient>(p => new DiscoveryServiceClient(
                AppConstants.DiscoveryServiceUri, AppConstants.DiscoveryServiceAzureAdAppId, p.Resolve<IDelegateTokenProvider>(),
                p.Resolve<IEnvironmentStorage>(), p.Resolve<ICacheProvider>(), p.Resolve<IRestClient>()));
            // The file, license and snapshot clients are plain singleton bindings; whatever they
            // need is resolved through their constructors.
            container.RegisterSingleton<IDiscoveryEnvironmentService, DiscoveryEnvironmentService>();
            container.RegisterSingleton<IFileServiceParamProvider, FileServiceParamProvider>();
            container.RegisterSingleton<IFileServiceClient, FileServiceClient>();
            container.RegisterSingleton<ILicenseServiceSettings, LicenseSettings>();
            container.RegisterSingleton<ILicenseServiceClient, LicenseServiceClient>();
            container.RegisterSingleton<ISnapshotServiceClient, ALTEVO.SnapshotService.Client.SnapshotServiceClient>();
            container.RegisterSingleton<IMsGraphService, MsGraphService>();

            // Backend request handling and sync. BackendRequestHandler is a concrete transient
            // type that is new on each resolve; the client factory, sync handler, local store,
            // sync settings, sync log and data context are shared.
            container.RegisterSingleton<IRequestHandlerDataProvider, RequestHandlerDataProvider>();
            container.Register<BackendRequestHandler>();
            container.RegisterSingleton<IMobileServiceClientFactory, MobileServiceClientFactory>();
            container.RegisterSingleton<ISyncHandler, AzureSyncHandler>();
            container.RegisterSingleton<ILocalStoreDbProvider, LocalStorageDbProvider>();
            container.RegisterSingleton<ISyncSettings, SyncSettings>();
            container.RegisterSingleton<ISyncLogService, SyncLogService>();
            // IAppDataContext is a singleton, so all consumers see one data context.
            container.RegisterSingleton<IAppDataContext, AppDataContext>();
            // Open generic bindings: for any entity type T, ISyncRepository<T> resolves to a new
            // AzureSyncTable<T>, IRepository<T> to a new AzureTable<T>, and ILocalRepository<T> to
            // a new LocalTable<T>. One line covers every T, and each resolve creates its own table
            // object.
            container.Register(typeof(ISyncRepository<>), typeof(AzureSyncTable<>));
            container.Register(typeof(IRepository<>), typeof(AzureTable<>));
            container.Register(typeof(ILocalRepository<>), typeof(LocalTable<>));

            // The versioned AppDataContext_2_31 to AppDataContext_2_39 classes are registered as
            // concrete transient types, so code can resolve each one by its own type. None of them
            // is bound to an interface here.
            container.Register<AppDataContext_2_31>();
            container.Register<AppDataContext_2_32>();
            container.Register<AppDataContext_2_33>();
            container.Register<AppDataContext_2_34>();
            container.Register<AppDataContext_2_35>();
            container.Register<AppDataContext_2_36>();
            container.Register<AppDataContext_2_37>();
            container.Register<AppDataContext_2_38>();
            container.Register<AppDataContext_2_39>();
        }

        /// <summary>
        /// RegisterForNavigation without a name uses the page type's name as the navigation key;
        /// for example, HomePage is reached by navigating to "HomePage". It also maps the page to
        /// the given view model for auto-wiring. Renaming a page class therefore changes the key
        /// every caller has to use.
        /// </summary>
        private void _RegisterNavigation(IContainerRegistry container)
        {
            // BaseNavigationPage gets no view model and is keyed by
            // NavigationConstants.NavigationPage rather than by its type name.
            container.RegisterForNavigation<BaseNavigationPage>(NavigationConstants.NavigationPage);
            container.RegisterForNavigation<MainPage, MainPageViewModel>();
            container.RegisterForNavigation<HomePage, HomePageViewModel>();
            container.RegisterForNavigation<VersionCheckPage, VersionCheckPageViewModel>();
            container.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            container.RegisterForNavigation<UpgradePage, UpgradePageViewModel>();
            container.RegisterForNavigation<DbResetHandlePage, DbResetHandlePageViewModel>();

            // The main list pages reached from the menu are keyed by their type names, like the
            // other unnamed entries here.
            container.RegisterForNavigation<MyTaskListPage, MyTaskListViewModel>();
            container.RegisterForNavigation<AssistantTaskListPage, AssistantTaskListViewModel>();
            container.RegisterForNavigation<StockListPage, StocklistViewModel>();
            container.RegisterForNavigation<ActualStockListPage, ActualStockListViewModel>();
            container.RegisterForNavigation<CommunicationPage, CommunicationPageViewModel>();
            container.RegisterForNavigation<ServiceRequestListPage, ServiceRequestListViewModel>();
            container.RegisterForNavigation<ActivityListPage, ActivityListViewModel>();
            container.RegisterForNavigation<AttendanceHubPage, AttendanceHubPageViewModel>();
            container.RegisterForNavigation<TimeTrackingPage, TimeTrackingViewModel>();
            container.RegisterForNavigation<VacationListPage, VacationListViewModel>();
            container.RegisterForNavigation<ContactListPage, ContactListViewModel>();
            container.RegisterForNavigation<ServiceSystemListPage, SystemListViewModel>();
            container.RegisterForNavigation<SettingsPage, SettingsViewModel>();
            container.RegisterForNavigation<AboutPage, AboutViewModel>();
            container.RegisterForNavigation<InfoTabbedPage, InfoTabbedViewModel>();
            // The Info tab pages are only mapped to view models and are not registered for
            // navigation, so no key reaches them by name. The mapping lets Prism auto-wire each
            // tab with its view model.
            ViewModelLocationProvider.Register<InfoGeneralTabPage, InfoGeneralTabViewModel>();
            ViewModelLocationProvider.Register<InfoSyncLogTabPage, InfoSyncLogTabViewModel>();
            ViewModelLocationProvider.Register<InfoOperationsTabPage, InfoOperationsTabViewModel>();
            ViewModelLocationProvider.Register<InfoSyncErrorsTabPage, InfoSyncErrorsTabViewModel>();
            container.RegisterForNavigation<TestUIPage, TestUIViewModel>();
            container.RegisterForNavigation<TestPage, TestPageViewModel>();

            // Task detail, edit and filter pages, each paired with its own view model type.
            container.RegisterForNavigation<MyTaskTabbedPage, MyTaskViewModel>();
            container.RegisterForNavigation<AssistantTaskTabbedPage, AssistantTaskViewModel>();
            container.RegisterForNavigation<MyTaskDetailPage, MyTaskDetailViewModel>();
            container.RegisterForNavigation<MyTaskFilterPage, MyTaskFilterViewModel>();
            container.RegisterForNavigation<AssistantTaskFilterPage, AssistantTaskFilterViewModel>();
            container.RegisterForNavigation<UnplannedTaskEditPage, UnplannedTaskEditViewModel>();
            container.RegisterForNavigation<LoadCustomersPage, LoadCustomerViewModel>();
            container.RegisterForNavigation<LoadServiceSystemPage, LoadServiceSystemViewModel>();
            container.RegisterForNavigation<OrderProtocolsListPage, OrderProtocolsListViewModel>();
            container.RegisterForNavigation<WorkingTimeEditPage, WorkingTimeEditViewModel>();
            container.RegisterForNavigation<CopySingleWorkingTimePage, CopySingleWorkingTimeViewModel>();
            container.RegisterForNavigation<CopyWorkingTimePage, CopyWorkingTimeViewModel>();
            container.RegisterForNavigation<WorkingTimeFilterPage, WorkingTimeFilterViewModel>();
            container.RegisterForNavigation<ExpenseListPage, ExpenseListViewModel>();
            container.RegisterForNavigation<ExpenseEditPage, ExpenseEditViewModel>();
            container.RegisterForNavigation<MaterialEditPage, MaterialEditViewModel>();
            container.RegisterForNavigation<ServiceCodeEditPage, ServiceCodeEditViewModel>();
            container.RegisterForNavigation<CheckListRotatorPage, CheckListRotatorViewModel>();
            container.RegisterForNavigation<CodeScanPage, CodeScanPageViewModel>();
            container.RegisterForNavigation<NotePage, NotePageViewModel>();
            container.RegisterForNavigation<CalendarEventPage, CalendarEventViewModel>();

            // Attachment and image pages; as with every entry, one page type maps to exactly one
            // view model type.
            container.RegisterForNavigation<AttachmentListPage, AttachmentListViewModel>();
            container.RegisterForNavigation<AttachmentEditPage, AttachmentEditViewModel>();
            container.RegisterForNavigation<SystemAttachmentListPage, SystemAttachmentListViewModel>();
            container.RegisterForNavigation<ImageEditorPage, ImageEditorViewModel>();

            // Signature, contact selection, email and protocol setup pages.
            container.RegisterForNavigation<SignaturePadPage, SignaturePadViewModel>();
            container.RegisterForNavigation<ContactSelectionPage, ContactSelectionViewModel>();
            container.RegisterForNavigation<EmailParamsPage, EmailParamsViewModel>();
            container.RegisterForNavigation<ProtocolGenerationSetupPage, ProtocolGenerationSetupViewModel>();
            container.RegisterForNavigation<ProtocolTemplateListPage, ProtocolTemplateListViewModel>();
            container.RegisterForNavigation<ProtocolMergeSetupPage, ProtocolMergeSetupViewModel>();
            container.RegisterForNavigation<ProtocolSignatureTemplateListPage, ProtocolSignatureTemplateListViewModel>();

            container.RegisterForNavigation<ContactDetailPage, ContactDetailViewModel>();
            container.RegisterForNavigation<SystemDetailPage, SystemDetailViewModel>();
            container.RegisterForNavigation<StockListFilterPage, StockListFilterViewModel>();
            container.RegisterForNavigation<ActualStockListFilterPage, ActualStockListFilterViewModel>();

            // Service request, article and activity pages.
            container.RegisterForNavigation<ServiceRequestEditPage, ServiceRequestEditViewModel>();
            container.RegisterForNavigation<ServiceRequestFilterPage, ServiceRequestFilterViewModel>();
            container.RegisterForNavigation<ServiceRequestAttachmentListPage, ServiceRequestAttachmentListViewModel>();
            container.RegisterForNavigation<ArticlesListPage, ArticlesListViewModel>();
            container.RegisterForNavigation<ArticleEditPage, ArticleEditViewModel>();
            container.RegisterForNavigation<ActivityEditPage, ActivityEditViewModel>();
            container.RegisterForNavigation<ActivityAttachmentListPage, ActivityAttachmentListViewModel>();
            // The search popup is keyed by NavigationConstants.SearchContactPage, so navigation
            // has to use that constant and not the type name SearchCustomerPopupView.
            container.RegisterForNavigation<SearchCustomerPopupView, SearchCustomerViewModel>(NavigationConstants.SearchContactPage);

            // Time tracking and vacation pages.
            container.RegisterForNavigation<TimeTrackingListPage, TimeTrackingListViewModel>();
            container.RegisterForNavigation<VacationEditPage, VacationEditViewModel>();
            container.RegisterForNavigation<VacationFilterPage, VacationFilterViewModel>();

            // Settings sub-pages and the calendar pages, each keyed by its type name.
            container.RegisterForNavigation<SettingsGeneralPage, SettingsGeneralViewModel>();
            container.RegisterForNavigation<SettingsSyncPage, SettingsSyncViewModel>();
            container.RegisterForNavigation<SettingsAttachmentPage, SettingsAttachmentViewModel>();
            container.RegisterForNavigation<SettingsMediaPage, SettingsMediaViewModel>();
            container.RegisterForNavigation<SettingsProtocolPage, SettingsProtocolViewModel>();
            container.RegisterForNavigation<SettingsWorkingTimePage, SettingsWorkingTimeViewModel>();
            container.RegisterForNavigation<SettingsMaterialPage, SettingsMaterialViewModel>();
            container.RegisterForNavigation<SettingsServiceRequestPage, SettingsServiceRequestViewModel>();
            container.RegisterForNavigation<SettingsEmailTemplatePage, SettingsEmailTemplateViewModel>();
            container.RegisterForNavigation<SettingsCalendarPage, SettingsCalendarViewModel>();
            container.RegisterForNavigation<SettingsCalendarMyTasksPage, SettingsCalendarMyTasksViewModel>();
            container.RegisterForNavigation<SettingsCalendarVacationsPage, SettingsCalendarVacationsViewModel>();
            container.RegisterForNavigation<SettingsVisualPage, SettingsVisualViewModel>();
            container.RegisterForNavigation<SettingsMenuPage, SettingsMenuViewModel>();
            container.RegisterForNavigation<SettingsTabsPage, SettingsTabsViewModel>();
            container.RegisterForNavigation<SettingsLoggingPage, SettingsLoggingViewModel>();
            container.RegisterForNavigation<SettingsStocklistPage, SettingsStocklistViewModel>();
            container.RegisterForNavigation<CalendarListPage, CalendarListViewModel>();
            container.RegisterForNavigation<CalendarEditPage, CalendarEditViewModel>();

            // Version history, test and mock pages are registered unconditionally, the same as
            // every other page in this method.
            container.RegisterForNavigation<VersionHistoryPage, VersionHistoryViewModel>();
            container.RegisterForNavigation<TestDialogPage, TestDialogViewModel>();
            container.RegisterForNavigation<TestButtonPage, TestButtonsViewModel>();
            container.RegisterForNavigation<TestResultPage, TestResultPageViewModel>();
            container.RegisterForNavigation<MockDocumentPage, MockDocumentViewModel>();
        }
    }
}
