/*
 * Backs a list of assistant tasks that belong to one manager task, taken from the navigation
 * region's context. Loading goes through the base list's load command into _LoadData, which asks
 * the task service for that task's assistants and replaces the collection contents. A
 * synchronization event shares the busy state: while a sync runs the list only shows a busy
 * message, and when the sync ends it reloads. Tapping an item opens the assistant's tabbed page
 * and passes the manager task along with the tapped task.
 */
using System;
using System.Threading.Tasks;
using System.Linq.Expressions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using Prism.Commands;
using Prism.Navigation.Xaml;
using Prism.Regions.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Syncfusion.SfListView.XForms;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels.Base;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class AssistantListViewModel : BaseSfTabListViewModel<IMyTask>
    {
        #region --- Private members ---
        
        // Backing fields.
        private ObservableCollectionExt<IMyTask> _items = new ObservableCollectionExt<IMyTask>();
        
        // Event subscriptions.
        private MyTaskDataViewIsSynchronizing _myTaskSyncEvent;
        
        // Dependency injection.
        private readonly IMyTaskSettings MyTaskSettings;
        
        #endregion // Private members.
        
        #region --- Contructor(s) ---
        
        public AssistantListViewModel(
            BaseServices baseServices,
            IMyTaskService myTaskService,
            ISortSettings sortSettings,
            IMyTaskSettings myTaskSettings)
            : base(baseServices, sortSettings)
        {
            MyTaskService = Ensure.NotNull(myTaskService, null);
            MyTaskSettings = Ensure.NotNull(myTaskSettings, null);
            _myTaskSyncEvent = EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>();
            
            // Case-insensitive substring match on the task name or the employee's first or last
            // name; an empty search matches every task. When Employee is null the null-conditional
            // yields null, so "== true" is false and only the name check counts.
            SearchPredicate = t =>
                string.IsNullOrEmpty(SearchText) ||
                t.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.Employee?.FirstName.ToLowerSafe().Contains(SearchText.ToLower()) == true ||
                t.Employee?.LastName.ToLowerSafe().Contains(SearchText.ToLower()) == true;
        }
        
        #endregion // Contructor(s).
        
        #region --- Services ---
        
        private IMyTaskService MyTaskService { get; }
        
        #endregion // Services.
        
        #region --- Public properties ---
        
        public override ObservableCollectionExt<IMyTask> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        
        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }
        private IMyTask _myTaskItem;
        
        #endregion // Public properties.
        
        #region --- Commands ---

        /// <summary>
        /// The command is built on first access and cached. It can run only while IsNotBusy, and
        /// ObservesProperty re-checks that whenever IsNotBusy changes.
        /// </summary>
        public DelegateCommand<IMyTask> ItemTappedCommand =>
            _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IMyTask>(
                async (myTask) => await _ItemTappedCommandExecute(myTask),
                (myTask) => IsNotBusy).ObservesProperty(() => IsNotBusy));
        private DelegateCommand<IMyTask> _itemTappedCommand;
        
        #endregion // Commands.

        #region --- Command implementation ---

        /// <summary>
        /// The tap is logged before the null check, so a null tap is still recorded but does
        /// nothing else.
        /// </summary>
        private async Task _ItemTappedCommandExecute(IMyTask aTask)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Item tapped");

            if (aTask == null)
                return;

            // Tasks flagged as inconsistent never reach navigation; the user gets a warning
            // instead.
            if (aTask.IsInconsistentData)
            {
                await ShowWarningAsync(Localizer.GetText("Msg_InconsistentData"));
                return;
            }

            // Get current item's time zone & set it to the task object.
            aTask.TimeZone = new TimeZoneInfoExt(TimeZoneInfo.Local);

            // ManagerTask is the task this list was opened for, so the detail page knows which
            // manager's assistants to page through.
            var navigationParams = new MyTaskNavigationParams
            {
                MyTask = aTask,
                ManagerTask = MyTaskItem //Distinguish when navigating to assistant from manager task
            };
            await NavigationService.NavigateToAsync("AssistantTaskTabbedPage", navigationParams);
        }

        /// <summary>
        /// A null result from the service leaves the current items as they are. Reset replaces the
        /// contents of the existing collection instead of swapping the property, and Items is
        /// recreated only if it was null.
        /// </summary>
        private async Task _LoadData()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Load data");

            var tasks = await MyTaskService.GetAssistentsTasksAsync(MyTaskItem);
           
            if (tasks != null)
            {
                if (Items == null)
                    Items = new ObservableCollectionExt<IMyTask>();

                Items.Reset(tasks);
            }
            
            // Close busy indicator.
            RaiseDataLoaded();
        }

        public override async Task LoadItemsCommandExecuteAsync()
        {
            await RunSafe(_LoadData());
        }

        /// <summary>
        /// The region context supplies the manager task. If a sync is already running, loading is
        /// skipped here and left to the sync event handler once the sync ends.
        /// </summary>
        public override void OnNavigatedTo(INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);

            if (navigationContext.NavigationService.Region.Context is IMyTask myTask)
                MyTaskItem = myTask;
           
            //Start syncing view if synchronization is in progress.
            if (MyTaskService.IsSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
                return;
            }
            LoadItemsCommand.Execute();
        }
        /// <summary>
        /// The subscription runs on the UI thread, and its token is kept through
        /// StoreSubscribedEvent. No subscription is made if the event lookup returned null.
        /// </summary>
        public override void OnAppearing()
        {
            base.OnAppearing();

            if (_myTaskSyncEvent != null)
                StoreSubscribedEvent(_myTaskSyncEvent,
                    _myTaskSyncEvent.Subscribe(
                        _HandleMyTaskSyncEvent,
                        Prism.Events.ThreadOption.UIThread));

        }

        /// <summary>
        /// true means a sync has started, so the busy text is shown; false means it has finished,
        /// so the list reloads.
        /// </summary>
        private void _HandleMyTaskSyncEvent(bool isSynchronizing)
        {
            if (isSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
                return;
            }

            LoadItemsCommand.Execute();
        }

        #endregion // Command implementation.

        #region --- Overrides ---
        
        public override void Destroy()
        {
            // Clearing the cached command means a later access builds a fresh one.
            _itemTappedCommand = null;
            base.Destroy();
        }

        #endregion // Overrides.
    }
}
