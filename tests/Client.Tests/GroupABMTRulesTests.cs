using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Text.Json;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Mocks.Services;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using ALTEVO.CALLAREL.Client.Upgrade;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.Popups;
using ALTEVO.CALLAREL.Client.Views.Popups;
using CALLAREL.Host;
using FluentResults;
using Microsoft.WindowsAzure.MobileServices;
using Prism;
using Prism.Events;
using Prism.Navigation;
using Prism.Regions;
using Prism.Services;
using Prism.Services.Dialogs;
using Rg.Plugins.Popup.Services;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.Discovery.Shared.ClientAbstractions;
using WELDAVIK.Licensing.Client;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xunit;

namespace Client.Tests
{
    // The tests that set up the headless platform (HeadlessForms.Init, once a process) run one at a time.
    [CollectionDefinition(nameof(HeadlessForms), DisableParallelization = true)]
    public class HeadlessFormsCollection
    {
        // Runs the steps on a headless UI thread and rethrows what failed there.
        public static void OnTheUiThread(Func<MainLoop, Task> steps)
        {
            // Both are set by the posted steps: failure keeps what they threw so it can be
            // asserted once the loop has ended, and done tells the loop's check when to quit.
            Exception failure = null;
            var done = false;
            var loop = new MainLoop();
            // The platform is initialised with the same loop that will run the steps, before
            // anything is posted to it.
            HeadlessForms.Init(loop);
            // The steps start only once Run below processes the loop, and the finally sets done
            // whether they complete or throw, so the quit check sees their end in both cases.
            loop.Post(async () =>
            {
                try
                {
                    await steps(loop);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                finally
                {
                    done = true;
                }
            });
            // Run is given a check that quits the loop once done is set; until then the loop keeps
            // running posted work, including what the steps await.
            loop.Run(() =>
            {
                if (done)
                    loop.Quit();
            });
            // A failure in the steps surfaces here as a failed Assert.Null that shows the
            // exception as the unexpected value.
            Assert.Null(failure);
        }

        // A dialog service that records the dialogs it is asked to show and closes each at once.
        public static IDialogService RecordingDialogs(List<string> shown) => Fake.Of<IDialogService>((name, args) =>
        {
            // args[0] is taken as the dialog's name and args[2] as its close callback, which is
            // called at once with a fake result so the code that opened the dialog goes on as if
            // it had been closed.
            shown.Add((string)args[0]);
            ((Action<IDialogResult>)args[2])(Fake.Of<IDialogResult>());
            return null;
        });
    }

    // Rules of jobs A (start, session), B (my tasks), M and T. In the headless collection: the reset page's dialog needs
    // the app's resources, and the reachability check is answered only while a test here listens.
    [Collection(nameof(HeadlessForms))]
    public class GroupABMTRulesTests
    {
        /// <summary>
        /// Chosen once per process by the module initializer below; Online() listens on it and
        /// CALLAREL_SERVER_URL points at it.
        /// </summary>
        private static int _reachabilityPort;

        // The reachability check asks CALLAREL_SERVER_URL, read once per process: a loopback port nothing else uses.
        [ModuleInitializer]
        internal static void PointTheReachabilityCheckAtALoopbackPort()
        {
            // Port 0 lets the operating system pick a free port, and stopping the listener right
            // away frees that port for the HttpListener that Online() opens later.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            _reachabilityPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The prefix ends with a slash because HttpListener accepts only prefixes ending in
            // one, and Online() builds the same text.
            Environment.SetEnvironmentVariable("CALLAREL_SERVER_URL", $"http://127.0.0.1:{_reachabilityPort}/");
        }

        /// <summary>
        /// The creation time the fake backend reports for its database, and the new baseline the
        /// reset tests expect to be stored.
        /// </summary>
        private static readonly DateTime BackendCreatedAt = new DateTime(2026, 1, 5, 6, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Backing store of the fake preferences; xUnit creates a new class instance for each test,
        /// so nothing here carries over between tests.
        /// </summary>
        private readonly Dictionary<string, object> _preferences = new Dictionary<string, object>();
        /// <summary>
        /// In call order: the first argument of the mobile client calls, the navigation paths and
        /// the sync calls, so a test can assert the exact sequence.
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        /// <summary>
        /// While the returned listener is undisposed, every request to the reachability URL gets an
        /// empty response with HttpListener's default status of 200. Disposing it stops the
        /// listener, and the accept loop then stops with it.
        /// </summary>
        private static IDisposable Online()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{_reachabilityPort}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                    (await listener.GetContextAsync()).Response.Close();
            });
            return listener;
        }

        /// <summary>
        /// Wraps a fake in a Lazy so it is only made when Value is first read; the optional answer
        /// is handed to Fake.Of to decide the results of the fake's calls.
        /// </summary>
        private static Lazy<T> Lazy<T>(Func<string, object[], object> answer = null) where T : class => new Lazy<T>(() => Fake.Of<T>(answer));

        // The app's environment service over a stored environment whose backend baseline is the given time.
        private LocalEnvironmentService CreateEnvironmentService(DateTime storedCreatedAt)
        {
            // Stores an environment under the key the fake preferences serve, with storedCreatedAt
            // as the baseline that the backend's creation time is compared with.
            _preferences["CurrentLocalEnvironment_key"] = new LocalEnvironment { UserId = "max.muster@contoso.example", DbInfo = new DbInfo { CreatedAt = storedCreatedAt } };
            // SetObject writes into _preferences, and GetObject returns the stored value or, when
            // the key is absent, its own second argument as the default. Every other member
            // answers null.
            var preferences = Fake.Of<IPreferencesExtended>((name, args) =>
            {
                if (name == nameof(IPreferencesExtended.SetObject))
                    _preferences[(string)args[0]] = args[1];
                if (name != nameof(IPreferencesExtended.GetObject))
                    return null;
                return _preferences.TryGetValue((string)args[0], out var value) ? value : args[1];
            });
            // Records the first argument of each call (the tests expect the table name "DbInfo")
            // and answers every call with the backend's DbInfo, whatever was asked.
            var client = Fake.Of<IMobileServiceClient>((name, args) =>
            {
                _calls.Add((string)args[0]);
                return Task.FromResult(new DbInfo { CreatedAt = BackendCreatedAt });
            });
            // Network access reads as Internet over Ethernet; whether the backend is reachable
            // still depends on Online().
            var connectivity = Fake.Of<IConnectivity>((name, args) =>
                name == "get_NetworkAccess" ? NetworkAccess.Internet : name == "get_ConnectionProfiles" ? new[] { ConnectionProfile.Ethernet } : null);
            // The client factory hands out the same fake client on every request, so every backend
            // call lands in _calls.
            return new LocalEnvironmentService(Lazy<IAppDataContext>(), Lazy<ILicenseService>(), Lazy<ISettingsService>(), Lazy<ICloseApp>(),
                Lazy<IAnalyticLogger>(), Lazy<ILicenseServiceClient>(), new EventAggregator(), Lazy<ILoginProvider<AADAccount>>(),
                new Lazy<IConnectivity>(() => connectivity), Lazy<IDeviceInfo>(), Lazy<INotificationService>(), new Lazy<IPreferencesExtended>(() => preferences),
                Lazy<IUpgradeService>(), Fake.Of<IUserService>(), Lazy<IAppSettingsProvider>(),
                Fake.Of<IMobileServiceClientFactory>((name, args) => Task.FromResult(client)), Fake.Of<IClearCacheAndTemp>(), Lazy<ISyncService>(), Lazy<ILocalizer>());
        }

        /// <summary>
        /// The navigation fake records the first argument of each call, the target path, in _calls
        /// and completes with a null result.
        /// </summary>
        private BaseServices CreateBaseServices() => new BaseServices(Fake.Of<IPageDialogService>(),
            Fake.Of<INavigationManager>((name, args) =>
            {
                _calls.Add((string)args[0]);
                return Task.FromResult<INavigationResult>(null);
            }),
            Fake.Of<ILocalizer>(), Fake.Of<IAnalyticLogger>(), new EventAggregator(), Fake.Of<IApplicationSettings>(), Fake.Of<IDialogService>(), Fake.Of<IConnectivity>());

        [Fact]
        public async Task A6_AChangedBackendDbCreationTimeIsADatabaseResetUntilTheBaselineIsCleared()
        {
            // Keeps the reachability URL answering for the whole test.
            using var online = Online();
            // The stored baseline is earlier than BackendCreatedAt, so the first check sees a
            // changed creation time.
            var environments = CreateEnvironmentService(new DateTime(2025, 6, 1, 0, 0, 0, DateTimeKind.Utc));
            // The changed time is reported as a DatabaseResetError, and exactly one backend call
            // is made, asking for "DbInfo".
            Assert.True((await environments.CheckBackendDbInfo()).HasError<DatabaseResetError>());
            Assert.Equal("DbInfo", _calls.Single());

            // With the baseline cleared, the next check takes the backend's time as the new
            // baseline; the third check, now with matching times, succeeds again.
            environments.ClearBackendDbInfo();
            Assert.True((await environments.CheckBackendDbInfo()).IsSuccess);
            Assert.Equal(BackendCreatedAt, environments.CurrentEnvironment.DbInfo.CreatedAt);
            Assert.True((await environments.CheckBackendDbInfo()).IsSuccess);
        }

        [Fact]
        public void A6_ClearDataOnTheResetPageWipesTakesTheNewBaselineAndSyncsAgain()
        {
            // Points the data folder at a fresh temporary folder and sets the two preferences
            // before App is created below.
            Environment.SetEnvironmentVariable(DataFolder.Variable, Fake.TempFolder());
            Preferences.Set("InitalModeSetUp", true);
            Preferences.Set(AppConstants.UseMockedServicesPreferencesKey, true);
            using var online = Online();
            var environments = CreateEnvironmentService(new DateTime(2025, 6, 1, 0, 0, 0, DateTimeKind.Utc));
            // Records each call as its name followed by its arguments, each after a space, so
            // SyncAllAsync(true) becomes "SyncAllAsync True". Members ending in Async complete at
            // once and all others return null.
            var sync = Fake.Of<ISyncService>((name, args) =>
            {
                _calls.Add(name + string.Concat(args.Select(a => " " + a)));
                return name.EndsWith("Async") ? Task.CompletedTask : null;
            });

            HeadlessFormsCollection.OnTheUiThread(async loop =>
            {
                // The App is created on the loop before the page, so the dialog the page opens has
                // the app's resources to build on.
                new App(new PlatformInitializer());
                var page = new DbResetHandlePageViewModel(CreateBaseServices(), sync, environments);
                // The first round cancels the dialog and must record nothing; the second confirms
                // it and runs the whole clear-data flow.
                foreach (var answer in new[] { false, true })
                {
                    // Cleared at the start of each round so the assertions only see calls made by
                    // that round.
                    _calls.Clear();
                    page.ClearDataCommand.Execute();
                    // The command opens its dialog asynchronously, so the test polls the popup
                    // stack every 20 ms until the alert appears.
                    while (!PopupNavigation.Instance.PopupStack.OfType<AlertDialogPopupView>().Any())
                        await Task.Delay(20);
                    // Single also fails if the alert cancelled in the first round is still on the
                    // stack.
                    var dialog = (AlertDialogPopupViewModel)PopupNavigation.Instance.PopupStack.OfType<AlertDialogPopupView>().Single().BindingContext;
                    (answer ? dialog.OkCommand : dialog.CancelCommand).Execute();
                    // A fixed wait for the work that the answer starts to finish before its calls
                    // are checked.
                    await Task.Delay(1000);
                    if (!answer)
                        Assert.Empty(_calls);
                }
                // The expected order after confirming: wipe the local data, read the backend's
                // DbInfo, run SyncAllAsync with true, then navigate to the home page path.
                Assert.Equal(new[] { "CleanLocalDataAsync", "DbInfo", "SyncAllAsync True", "/MainPage/BaseNavigationPage/HomePage" }, _calls);
                Assert.Equal(BackendCreatedAt, environments.CurrentEnvironment.DbInfo.CreatedAt);
            });
        }

        // A task's page (its menu's commands and its status events) over stored statuses; the page shows Task2.
        private static MyTaskViewModel CreateTaskPage(BaseServices services, Dictionary<string, IndmConfirmationStatus> statuses)
        {
            // The loop handed to Init is never run. An Application is created only when none is
            // current yet, so an earlier test's App is kept.
            HeadlessForms.Init(new MainLoop());
            Application.Current ??= new Application();
            // GetTaskStatus answers with the stored status of the asked id; an id missing from the
            // dictionary throws KeyNotFoundException inside the fake.
            var tasks = Lazy<IMyTaskService>((name, args) => name == nameof(IMyTaskService.GetTaskStatus)
                ? Task.FromResult(Result.Ok(statuses[(string)args[0]])) : null);
            return new MyTaskViewModel(services, tasks, Lazy<IWorkingTimeService>(), Lazy<IMaterialService>(), Fake.Of<ILocalEnvironmentService>(),
                Lazy<IMyTaskSettings>(), Lazy<IProtocolService>(), Lazy<IAttachmentService>(), Fake.Of<IServiceRequestService>(), Fake.Of<IServiceRequestSettings>(),
                Fake.Of<ITabSettings>((name, args) => name == nameof(ITabSettings.GetInitializedRegionInfo) ? new RegionInfo { RegionKey = (string)args[0] } : null),
                Fake.Of<ISyncService>(), Fake.Of<IRegionManager>(), Fake.Of<ICalendarService>())
            {
                // The page starts with task-2 and that task's stored status.
                MyTaskItem = new MyTask { Id = "task-2", Status = statuses["task-2"] },
            };
        }

        [Fact]
        public void B3_TheTaskPageTakesTheStatusOfItsOwnTaskOnly()
        {
            var services = CreateBaseServices();
            var statuses = new Dictionary<string, IndmConfirmationStatus> { ["task-1"] = IndmConfirmationStatus.Rejected, ["task-2"] = IndmConfirmationStatus.Created };
            var page = CreateTaskPage(services, statuses);
            // An update for task-1, stored as Rejected, must leave task-2's Created status alone.
            services.EventAggr.GetEvent<TaskStatusUpdatedEvent>().Publish("task-1");
            Assert.Equal(IndmConfirmationStatus.Created, page.MyTaskItem.Status);
            // Only after its stored status changes and an update for task-2 itself is published
            // does the page take the new status.
            statuses["task-2"] = IndmConfirmationStatus.Started;
            services.EventAggr.GetEvent<TaskStatusUpdatedEvent>().Publish("task-2");
            Assert.Equal(IndmConfirmationStatus.Started, page.MyTaskItem.Status);
        }

        [Fact]
        public void B7_OnlyAFinishedRejectedOrImpededTaskCanBeRestarted()
        {
            // Impediment is one of the restartable statuses, so the command can run.
            var page = CreateTaskPage(CreateBaseServices(), new Dictionary<string, IndmConfirmationStatus> { ["task-2"] = IndmConfirmationStatus.Impediment });
            Assert.True(page.RestartTaskCommand.CanExecute());
            // Replacing the page's task with a started one must disable the command.
            page.MyTaskItem = new MyTask { Id = "task-2", Status = IndmConfirmationStatus.Started };
            Assert.False(page.RestartTaskCommand.CanExecute());
        }

        // The side menu's page, online, over a sync service that answers SyncAllAsync with the given task; listen gets the
        // page's connectivity handler.
        private MainPageViewModel CreateMainPage(Func<object[], Task> syncAll, Action<EventHandler<ConnectivityChangedEventArgs>> listen = null)
        {
            // When the page subscribes to ConnectivityChanged, its handler is handed to listen so
            // the test can raise connectivity changes itself; network access reads as Internet
            // over Ethernet.
            var connectivity = Fake.Of<IConnectivity>((name, args) =>
            {
                if (name == "add_ConnectivityChanged")
                    listen?.Invoke((EventHandler<ConnectivityChangedEventArgs>)args[0]);
                return name == "get_NetworkAccess" ? NetworkAccess.Internet : name == "get_ConnectionProfiles" ? new[] { ConnectionProfile.Ethernet } : null;
            });
            var services = new BaseServices(Fake.Of<IPageDialogService>(), Fake.Of<INavigationManager>(), Fake.Of<ILocalizer>(), Fake.Of<IAnalyticLogger>(),
                new EventAggregator(), Fake.Of<IApplicationSettings>(), Fake.Of<IDialogService>(), connectivity);
            // SyncAllAsync calls go to syncAll with their arguments; every other member of the
            // sync fake answers null.
            return new MainPageViewModel(services, Fake.Of<IMenuSettings>(), Fake.Of<ISyncService>((name, args) => name == "SyncAllAsync" ? syncAll(args) : null),
                Fake.Of<IApplicationSettings>(), Fake.Of<ILocalEnvironmentService>(), Fake.Of<IAppInfo>(), Fake.Of<IEnvironmentChecker>());
        }

        [Fact]
        public void A8_ASideMenuSyncUpdatesThePageOnTheUiThread()
        {
            using var online = Online();
            HeadlessFormsCollection.OnTheUiThread(async loop =>
            {
                // Like the app's sync, it resumes on the UI thread after its network work.
                var page = CreateMainPage(async args => await Task.Delay(100));
                // Names of the properties whose change was raised on a thread other than the
                // loop's.
                var offTheUiThread = new List<string>();
                page.PropertyChanged += (sender, e) =>
                {
                    if (!loop.IsMainThread)
                        offTheUiThread.Add(e.PropertyName);
                };
                page.SyncCommand.Execute();
                // The wait is well past the fake sync's 100 ms, so the sync has finished before
                // the asserts.
                await Task.Delay(1500);
                Assert.False(page.IsSynchronizing);
                Assert.Empty(offTheUiThread);
            });
        }

        [Fact]
        public void A8_ASyncOnReconnectionKeepsToTheSyncSettingsWhichASideMenuSyncOverrides()
        {
            using var online = Online();
            HeadlessFormsCollection.OnTheUiThread(async loop =>
            {
                // The first argument of each SyncAllAsync call, in order.
                var forced = new List<bool>();
                EventHandler<ConnectivityChangedEventArgs> changed = null;
                var page = CreateMainPage(args =>
                {
                    forced.Add((bool)args[0]);
                    return Task.CompletedTask;
                }, handler => changed = handler);
                // Appearing makes the page subscribe to connectivity changes, which puts its
                // handler in changed.
                page.OnAppearing();
                // The network is lost and then regained; the page sees both changes through its
                // own handler.
                changed(null, new ConnectivityChangedEventArgs(NetworkAccess.None, new ConnectionProfile[0]));
                changed(null, new ConnectivityChangedEventArgs(NetworkAccess.Internet, new[] { ConnectionProfile.Ethernet }));
                await Task.Delay(1000);
                // After the sync started by the reconnection has run, a sync is started from the
                // side menu.
                page.SyncCommand.Execute();
                await Task.Delay(1000);
                // Exactly two syncs ran: the reconnection sync passed false and the side menu sync
                // passed true, and losing the network started none.
                Assert.Equal(new[] { false, true }, forced);
            });
        }

        [Fact]
        public void B13_TheAssistantsTabShowsARunningTaskSyncAsBusy()
        {
            var services = CreateBaseServices();
            var assistants = new AssistantListViewModel(services, Fake.Of<IMyTaskService>(), Fake.Of<ISortSettings>(), Fake.Of<IMyTaskSettings>());
            assistants.OnAppearing();
            services.EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>().Publish(true);
            // IsBusy is polled for up to five seconds because the page may set it after Publish
            // returns.
            Assert.True(SpinWait.SpinUntil(() => assistants.IsBusy, 5000));
        }

        // The copy page of job C waits for the same task sync.
        [Fact]
        public void C7_TheCopyPageIsBusyOnlyWhileTheTasksSync()
        {
            var services = CreateBaseServices();
            var copy = new CopyWorkingTimeViewModel(services, Fake.Of<IWorkingTimeSettings>(), Fake.Of<ILocalEnvironmentService>(), Fake.Of<IMyTaskService>());
            copy.OnAppearing();
            services.EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>().Publish(true);
            Assert.True(SpinWait.SpinUntil(() => copy.IsBusy, 5000));
            // The flag has to drop again once the sync ends, not merely be set.
            services.EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>().Publish(false);
            Assert.True(SpinWait.SpinUntil(() => !copy.IsBusy, 5000));
        }

        [Fact]
        public async Task A1_AnOfflineLookupGivesTheUrlTheLastOnlineLookupFound()
        {
            // Values are stored as JSON and read back by deserialising them, so a read returns a
            // new object. GetObject deserialises to the type of its default argument, which
            // therefore has to be non-null.
            var stored = new Dictionary<string, string>();
            var preferences = Fake.Of<IPreferencesExtended>((name, args) =>
            {
                if (name == nameof(IPreferencesExtended.SetObject))
                    stored[(string)args[0]] = JsonSerializer.Serialize(args[1]);
                if (name != nameof(IPreferencesExtended.GetObject))
                    return null;
                return stored.TryGetValue((string)args[0], out var json) ? JsonSerializer.Deserialize(json, args[1].GetType()) : args[1];
            });
            var url = "http://127.0.0.1/old/";
            // The discovery fake builds its answer from the current value of url at each call, so
            // changing url changes what the next online lookup finds.
            var discovery = Fake.Of<IDiscoveryServiceClient>((name, args) =>
                Task.FromResult(new WELDAVIK.Discovery.Shared.Application((string)args[0], (string)args[1], "Backend", null, url)));
            // Read by the connectivity fake at each call, so setting it to None below takes the
            // service offline.
            var access = NetworkAccess.Internet;
            var connectivity = Fake.Of<IConnectivity>((name, args) =>
                name == "get_NetworkAccess" ? access : name == "get_ConnectionProfiles" ? new[] { ConnectionProfile.Ethernet } : null);
            var service = new DiscoveryEnvironmentService(new Lazy<IDiscoveryServiceClient>(() => discovery), new Lazy<IConnectivity>(() => connectivity),
                new Lazy<IPreferencesExtended>(() => preferences));

            // Inside this scope the network is reachable, so both lookups go to discovery and each
            // returns the URL it found then.
            using (Online())
            {
                Assert.Equal("http://127.0.0.1/old/", await service.GetEnvironmentApplicationUrlAsync("Backend"));
                url = "http://127.0.0.1/new/";
                Assert.Equal("http://127.0.0.1/new/", await service.GetEnvironmentApplicationUrlAsync("Backend"));
            }
            // After the listener is disposed and access is None, the lookup must give the URL from
            // the last online lookup, not the first.
            access = NetworkAccess.None;
            Assert.Equal("http://127.0.0.1/new/", await service.GetEnvironmentApplicationUrlAsync("Backend"));
        }

        [Fact]
        public void A10_TheSortDirectionTogglesBetweenAscendingAndDescending()
        {
            var popup = new SortPopupViewModel(CreateBaseServices(), Fake.Of<ISortSettings>());
            var definition = new SortDefinition { SortDirection = ListSortDirection.Ascending };
            var seen = new List<ListSortDirection>();
            // Three toggles from Ascending go Descending, Ascending, Descending.
            for (var i = 0; i < 3; i++)
            {
                popup.ToggleSortCommand.Execute(definition);
                seen.Add(definition.SortDirection);
            }
            Assert.Equal(new[] { ListSortDirection.Descending, ListSortDirection.Ascending, ListSortDirection.Descending }, seen);
            // An unspecified direction is toggled to Descending.
            definition.SortDirection = ListSortDirection.Unspecified;
            popup.ToggleSortCommand.Execute(definition);
            Assert.Equal(ListSortDirection.Descending, definition.SortDirection);
        }

        // T4's demo working times: an entry is checked against the other entries of its task.
        [Fact]
        public async Task T4_ADemoEntryIsCheckedOnlyAgainstTheOtherEntriesOfItsTask()
        {
            // The localizer fake returns its key, so a validation error's message is the resource
            // key itself; the expense service answers with an empty list.
            var service = new MockWorkingTimeService(new EventAggregator(), Fake.Of<IWorkingTimeSettings>(), Fake.Of<IWorkingTimeSettings>(),
                Fake.Of<IExpenseService>((name, args) => Task.FromResult(new List<Expense>())), Fake.Of<ILocalizer>((name, args) => args[0]));
            // Single requires that ra4's demo entries hold exactly one running entry, with a start
            // and no end.
            var running = (await service.GetWorkingTimesAsync("ra4")).Single(t => t.Start != null && t.End == null);
            // The running entry must not count as an overlap with the other entries of its own
            // task.
            Assert.True((await service.IsValid(running)).IsSuccess);

            // Yesterday 12:00 - 17:00 wraps "Finally go home" (15:30 - 16:35) without either end inside it.
            var wrapping = new WorkingTime { ResourceAllocationId = "ra1", ObjectType = IndmConfirmationObjectType.Actual, KindOfWork = IndmKindOfWork.Worktime,
                Start = DateTime.Today.AddDays(-1).AddHours(12), End = DateTime.Today.AddDays(-1).AddHours(17) };
            // Exactly one error is expected, and it is the overlap message.
            Assert.Equal("Dlg_CannotEnterOverlappingTimeRecord", (await service.IsValid(wrapping)).Errors.Single().Message);
        }
    }
}
