/*
 * Shows the assistant's task list with text search, grouping by employee or by order item, and a
 * route to a filter page. Loading runs through LoadItemsCommandExecuteAsync, which fetches tasks
 * from the task service into Items and then applies the active filter. A task-synchronizing event
 * drives the busy state: true shows a busy message and false reloads the list. The grouping mode
 * starts from the task settings, and SwitchGroupCommand toggles it by rebuilding the data source's
 * group descriptors. Tapping a task records its id so IndexLastOpenedItem can find it after
 * navigation returns.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using Syncfusion.DataSource;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class AssistantTaskListViewModel : BaseListViewModel<IMyTask>
    {
        #region Fields
        private MyTaskDataViewIsSynchronizing _assistantTasksSyncEvent;
        private ObservableCollectionExt<IMyTask> _items = new ObservableCollectionExt<IMyTask>();
        private bool _itemsReordered;
        private bool _isGroupedByEmployeeName = true;
        private GroupDescriptor _employeeNameGroupDescriptor;
        private GroupDescriptor _orderItemNameGroupDescriptor;
        /// <summary>
        /// Id of the last task opened through ItemTappedCommand; read by IndexLastOpenedItem to
        /// find that task's position in the displayed list.
        /// </summary>
        private string _lastOpenedItemId;
        #endregion

        #region Construct & destruct
        public AssistantTaskListViewModel(
            BaseServices baseServices, IMyTaskService myTaskService,
            ILocalEnvironmentService localEnvironmentService,
            ISortSettings sortSettings, IMyTaskSettings myTaskSettings,
            IAssistantTaskFilterService filterService)
            : base(baseServices, sortSettings)
        {
            Ensure.NotNull(myTaskService);
            Ensure.NotNull(localEnvironmentService);
            Ensure.NotNull(myTaskSettings);
            Ensure.NotNull(filterService);

            MyTaskService = myTaskService;
            TaskSettings = myTaskSettings;
            FilterService = filterService;
            _assistantTasksSyncEvent = EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>();
            SortGroupId = PredefinedSortGroup.SortGroupAssistantTasksId;
            // SearchText is matched case-insensitively against name, reference, employee, company
            // and post code with city; an empty or null search text keeps every task. ToLowerSafe
            // guards the task fields, and a task without an employee does not match on the
            // employee name.
            SearchPredicate = (IMyTask t) =>
                string.IsNullOrEmpty(SearchText) ||
                t.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.Reference.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.Employee?.FullName.ToLowerSafe().Contains(SearchText.ToLower()) == true ||
                t.Company.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.AddressPostCodeAndCity.ToLowerSafe().Contains(SearchText.ToLower());

            // Must run after TaskSettings is assigned above, because it reads the stored grouping
            // mode.
            _InitGroupingParameters();
        }
        #endregion

        #region Properties DataBiding
        public override ObservableCollectionExt<IMyTask> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        public string FilterName { get; set; }
        /// <summary>
        /// Position of the last opened task among the data source's display items. It is 0 when
        /// there is no data source, no last opened id or no matching item, which is the same value
        /// as a match at the first position. If the task is the third displayed item, this returns
        /// 2.
        /// </summary>
        public int IndexLastOpenedItem
        {
            get
            {
                int index = 0;
                if (ItemsDs != null && ItemsDs.DisplayItems != null && !_lastOpenedItemId.IsNullOrEmpty())
                {
                    foreach (IMyTask item in ItemsDs.DisplayItems)
                    {
                        if (item.Id == _lastOpenedItemId)
                        {
                            index = ItemsDs?.DisplayItems?.IndexOf(item) ?? 0;
                            break;
                        }
                    }
                }
                return index;
            }
        }
        private IMyTaskSettings TaskSettings { get; }

        private IAssistantTaskFilterService FilterService { get; }

        private IMyTaskService MyTaskService { get; }
        public bool IsGroupedByEmployeeName
        {
            get => _isGroupedByEmployeeName;
            set => SetProperty(ref _isGroupedByEmployeeName, value);
        }
        #endregion

        #region Commands

        private DelegateCommand<IMyTask> _itemTappedCommand;
        /// <summary>
        /// Runs only while IsNotBusy, and ObservesProperty re-evaluates that condition whenever
        /// IsNotBusy changes.
        /// </summary>
        public DelegateCommand<IMyTask> ItemTappedCommand =>
            _itemTappedCommand ?? (_itemTappedCommand = new DelegateCommand<IMyTask>(async aTask => await _ItemTappedCommandExecute(aTask), aTask => IsNotBusy)
            .ObservesProperty(() => IsNotBusy));

        private DelegateCommand _filterAssitantTasksCommand;
        public DelegateCommand FilterAssitantTasksCommand =>
            _filterAssitantTasksCommand ?? (_filterAssitantTasksCommand = new DelegateCommand(async () => await _FilterAssistantTasksCommandExecute(), () => IsNotBusy)
                .ObservesProperty(() => IsNotBusy));

        private DelegateCommand _switchGroupCommand;
        /// <summary>
        /// Has no can-execute condition, so grouping can be switched while busy.
        /// </summary>
        public DelegateCommand SwitchGroupCommand =>
            _switchGroupCommand ?? (_switchGroupCommand = new DelegateCommand(_SwitchGroupCommandExecute));

        #endregion Commands

        #region Command implementation
        private async Task _ItemTappedCommandExecute(IMyTask aTask)
        {
            // The tap is logged before the null check, so null taps are logged too.
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Item tapped");
            if (aTask == null)
            {
                return;
            }
            // A task with inconsistent data only shows a warning: it is not recorded as last
            // opened and no navigation happens.
            if (aTask.IsInconsistentData)
            {
                await ShowWarningAsync(Localizer.GetText("Msg_InconsistentData"));
                return;
            }

            // Recorded before navigating so that IndexLastOpenedItem can locate this task when the
            // list is shown again.
            _lastOpenedItemId = aTask.Id;
            aTask.TimeZone = new TimeZoneInfoExt(TimeZoneInfo.Local);
            // The manager task passed to the tabbed page carries only the order item id of the
            // tapped task.
            MyTask managerTask = new MyTask { OrderItemId = aTask.OrderItemId };
            await NavigationService.NavigateToAsync<MyTaskNavigationParams>("AssistantTaskTabbedPage", new MyTaskNavigationParams() { MyTask = aTask, ManagerTask = managerTask});
        }

        private async Task _FilterAssistantTasksCommandExecute()
        {
            await NavigationService.NavigateToAsync(NavigationConstants.AssistantFilterPage);
        }

        private void _SwitchGroupCommandExecute()
        {
            // Switches to the other descriptor. If the list holds neither descriptor, for example
            // when it is empty, it falls to the else branch and groups by order item.
            if (GroupingParameters.Contains(_orderItemNameGroupDescriptor))
            {
                GroupingParameters.Clear();
                GroupingParameters.Add(_employeeNameGroupDescriptor);
                IsGroupedByEmployeeName = true;
            }
            else
            {
                GroupingParameters.Clear();
                GroupingParameters.Add(_orderItemNameGroupDescriptor);
                IsGroupedByEmployeeName = false;
            }

            // The data source keeps its own descriptor collection, so the new grouping is copied
            // into it and then applied by Refresh.
            ItemsDs.GroupDescriptors.Clear();
            foreach (GroupDescriptor item in GroupingParameters)
            {
                ItemsDs.GroupDescriptors.Add(item);
            }

            ItemsDs.Refresh();
        }
        #endregion Command implementation
        #region Private Function
        private async Task _LoadData()
        {
            Logger.LogActivity(AnalyticsName.Command, GetType().Name + " - Load data");
            
            // A null result leaves the current Items untouched. Any non-null result replaces its
            // contents through Reset, so an empty result clears the list.
            var items = await MyTaskService.GetAssistentsTasksAsync();
            if (items != null)
            {
                if (Items == null)
                {
                    Items = new ObservableCollectionExt<IMyTask>();
                }
                Items.Reset(items);

                Logger.Log(AnalyticsName.DataLoad, $"My tasks loaded count: {Items?.Count}");
            }

            // Raised whether or not the service returned items.
            RaiseDataLoaded();
        }

        public async override Task LoadItemsCommandExecuteAsync()
        {
            // The active filter is loaded after the data load completes, including when the
            // service returned null.
            await RunSafe(_LoadData());
            LoadCurrentFilter(await FilterService.GetActiveFilterAsync());
        }

        /// <summary>
        /// While a sync is running, the list is not loaded here. Instead the busy message is shown,
        /// and the reload happens when the sync event reports false.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (MyTaskService.IsSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            }
            else
            {
                LoadItemsCommand.Execute();
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Handled on the UI thread because the handler changes busy state and runs
            // LoadItemsCommand.
            StoreSubscribedEvent(_assistantTasksSyncEvent, _assistantTasksSyncEvent.Subscribe(_HandleMyTaskSyncEvent, ThreadOption.UIThread));
        }
        /// <summary>
        /// A true value means synchronizing started and shows the busy message. A false value means
        /// it ended and reloads the tasks.
        /// </summary>
        private void _HandleMyTaskSyncEvent(bool isSynchronizing)
        {
            if (isSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            }
            else
            {
                LoadItemsCommand.Execute();
            }
        }
        #endregion Private functions

        public override void Destroy()
        {
            // Only the tapped-item command is cleared here. The other commands are left to
            // base.Destroy.
            _itemTappedCommand = null;
            base.Destroy();
        }

        /// <summary>
        /// Groups by the employee's full name. Objects that are not the concrete MyTask type, and
        /// tasks without an employee, get the empty key and share one group.
        /// </summary>
        private GroupDescriptor _GeEmployeeNameGroupDescriptor()
        {
            return new GroupDescriptor()
            {
                PropertyName = "FullName",
                KeySelector = delegate (object obj)
                {
                    if (obj is MyTask myTask && myTask.Employee != null)
                    {
                        return myTask.Employee.FullName;
                    }

                    return "";
                },
            };
        }

        /// <summary>
        /// Groups by OrderItemName, although PropertyName names OrderItemId. Objects that are not
        /// the concrete MyTask type fall into the empty-key group.
        /// </summary>
        private GroupDescriptor _GetOrderItemNameGroupDescriptor()
        {
            return new GroupDescriptor()
            {
                PropertyName = "OrderItemId",
                KeySelector = delegate (object obj)
                {
                    if (obj is MyTask myTask)
                    {
                        return myTask.OrderItemName;
                    }

                    return "";
                },
            };
        }

        /// <summary>
        /// Both descriptors are created once and reused, so the Contains check in
        /// _SwitchGroupCommandExecute can tell which grouping is active by reference.
        /// </summary>
        private void _InitGroupingParameters()
        {
            _employeeNameGroupDescriptor = _GeEmployeeNameGroupDescriptor();
            _orderItemNameGroupDescriptor = _GetOrderItemNameGroupDescriptor();

            GroupingParameters = new List<GroupDescriptor>();

            // Any stored mode other than EmployeeName starts grouped by order item. This overrides
            // the default value of _isGroupedByEmployeeName.
            if (TaskSettings.AssistantTasksGrouping == AssistantTaskGroupingMode.EmployeeName)
            {
                GroupingParameters.Add(_employeeNameGroupDescriptor);
                IsGroupedByEmployeeName = true;
            }
            else
            {
                GroupingParameters.Add(_orderItemNameGroupDescriptor);
                IsGroupedByEmployeeName = false;
            }
        }
    }
}
