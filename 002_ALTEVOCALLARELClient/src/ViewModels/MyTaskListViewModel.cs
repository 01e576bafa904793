/*
 * Loads the user's tasks from the task service into Items, applies the active filter or search
 * text, and handles opening, reordering, filtering, directions and unplanned-task creation. In
 * OnNavigatedTo the list either shows a busy state while a sync runs or loads at once, and then
 * the active filter is restored. Sync events subscribed in OnAppearing keep the list busy while
 * synchronizing and reload it when a sync ends or fails. Reordering is a two-step flow: drag drops
 * only set a flag, and accepting the reorder writes each displayed item's position into Sequence,
 * saves the tasks one by one and reapplies the filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using ListSortDirection = Syncfusion.DataSource.ListSortDirection;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// View model of the my task list page.
    /// </summary>
    public class MyTaskListViewModel : BaseListViewModel<IMyTask>
    {
        /// <summary>
        /// Fetched from the event aggregator in the constructor but subscribed only in OnAppearing,
        /// so sync notifications reach this list only after the page has appeared.
        /// </summary>
        private MyTaskDataViewIsSynchronizing _myTaskSyncEvent;
        private DataSyncFailedEvent _datasyncFailedEvent;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        /// <summary>
        /// Set by a drag drop and cleared only after the save loop in _SaveReorderChangesAsync has
        /// run, so accepting a reorder without any drop saves nothing.
        /// </summary>
        private bool _ItemsReordered;
        private readonly IMyTaskSettings _myTaskSettings;
        private readonly IMyTaskFilterService _filterService;
        private readonly Lazy<IMapService> _mapService;
        private readonly Lazy<IContactService> _contactService;
        /// <summary>
        /// Set when a task is tapped and read by IndexLastOpenedItem to find that task again in the
        /// displayed list.
        /// </summary>
        private string _lastOpenedItemId;

        private IMyTaskService MyTaskService { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MyTaskListViewModel"/> class.
        /// </summary>
        /// <param name="baseServices">Services which will be present as properties on the base.</param>
        /// <param name="myTaskService">My task service.</param>
        /// <param name="localEnvironmentService">Local environment service.</param>
        /// <param name="sortSettings">Sort settings.</param>
        /// <param name="myTaskSettings">My task settings.</param>
        /// <param name="filterService">filter service.</param>
        /// <param name="workingTimeSettings">Working time settings.</param>
        /// <param name="mapService">Map service.</param>
        /// <param name="contactService">Contact service.</param>
        /// <exception cref="ArgumentNullException"> If any parameter is null.</exception>
        public MyTaskListViewModel(BaseServices baseServices, IMyTaskService myTaskService, ILocalEnvironmentService localEnvironmentService, ISortSettings sortSettings, IMyTaskSettings myTaskSettings, IMyTaskFilterService filterService, IWorkingTimeSettings workingTimeSettings, Lazy<IMapService> mapService, Lazy<IContactService> contactService)
            : base(baseServices, sortSettings)
        {
            // The two Lazy services are null-checked further down, but their values are resolved
            // only on first use in _OpenDirectionsExecute.
            Helpers.Ensure.NotNull(myTaskService);
            Helpers.Ensure.NotNull(localEnvironmentService);
            Helpers.Ensure.NotNull(myTaskSettings);
            Helpers.Ensure.NotNull(filterService);
            Helpers.Ensure.NotNull(workingTimeSettings, nameof(workingTimeSettings));
            MyTaskService = myTaskService;
            _localEnvironmentService = localEnvironmentService;
            _myTaskSettings = myTaskSettings;
            _filterService = filterService;
            _mapService = mapService ?? throw new ArgumentNullException(nameof(mapService));
            _contactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            _myTaskSyncEvent = EventAggr.GetEvent<MyTaskDataViewIsSynchronizing>();
            _datasyncFailedEvent = EventAggr.GetEvent<DataSyncFailedEvent>();
            SortGroupId = PredefinedSortGroup.SortGroupMyTasksId;
            // Case-insensitive substring match over five task fields, and an empty search matches
            // every task; for example, the search text "Berl" matches a task whose
            // AddressPostCodeAndCity is "10115 Berlin".
            SearchPredicate = t =>
                string.IsNullOrEmpty(SearchText) ||
                t.Name.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.Reference.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.Company.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.InternalNote.ToLowerSafe().Contains(SearchText.ToLower()) ||
                t.AddressPostCodeAndCity.ToLowerSafe().Contains(SearchText.ToLower());
            // Only logs the setting; nothing else in this class uses the working-time settings.
            if (workingTimeSettings.IsTimezoneSupportEnabled)
            {
                Logger.Log(AnalyticsName.Settings, "TimezoneSupport is enabled");
            }
        }

        /// <summary>
        /// Created up front so Items is non-null before the first load; _LoadData also recreates it
        /// if it was set to null.
        /// </summary>
        private ObservableCollectionExt<IMyTask> _items = new ObservableCollectionExt<IMyTask>();

        /// <summary>
        /// The items.
        /// </summary>
        public override ObservableCollectionExt<IMyTask> Items
        {
            get => _items;
            set => SetProperty(ref _items, value, nameof(Items));
        }

        /// <summary>
        /// Gets a value indicating whether is enabled unplanned task action.
        /// </summary>
        public bool IsEnabledUnplannedTaskAction => _localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning) && _myTaskSettings.UnplannedTaskEnabled;

        /// <summary>
        /// Filter name which is user to restore previous filter after cancellation.
        /// </summary>
        public string FilterName { get; set; }

        /// <summary>
        /// Gets the index of the last opened item.
        /// </summary>
        /// <value>The index of the last opened item.</value>
        public int IndexLastOpenedItem
        {
            get
            {
                // Stays 0 when no task matches or nothing has been opened yet, so a result of 0
                // can mean either the first row or not found; if the opened task is the third
                // displayed item, the result is 2.
                int indexOpenedOrder = 0;
                if (ItemsDs != null && ItemsDs.DisplayItems != null && !_lastOpenedItemId.IsNullOrEmpty())
                {
                    foreach (IMyTask myTask in ItemsDs.DisplayItems)
                    {
                        if (myTask.Id == _lastOpenedItemId)
                        {
                            indexOpenedOrder = ItemsDs?.DisplayItems?.IndexOf(myTask) ?? default;
                            break;
                        }
                    }
                }

                return indexOpenedOrder;
            }
        }

        #region DelegateCommands

        private DelegateCommand<IMyTask> _itemTappedCommand;

        /// <inheritdoc />
        public DelegateCommand<IMyTask> ItemTappedCommand => _itemTappedCommand ??= new DelegateCommand<IMyTask>(async myTask => await _ItemTappedCommandExecute(myTask), o => IsNotBusy)
            .ObservesProperty(() => IsNotBusy);

        private DelegateCommand<ItemDraggingEventArgs> _itemDraggingCommand;

        /// <summary>
        /// Gets ItemDraggingCommand.
        /// </summary>
        /// <value>The item dragging command.</value>
        public DelegateCommand<ItemDraggingEventArgs> ItemDraggingCommand =>
            _itemDraggingCommand ??= new DelegateCommand<ItemDraggingEventArgs>(o => _ItemDraggingCommandExecute(o), o => IsNotBusy)
                .ObservesProperty(() => IsNotBusy);

        private DelegateCommand _createUnplannedTaskCommand;

        /// <summary>
        /// Command for opening of un planed task for editing.
        /// </summary>
        public DelegateCommand CreateUnplannedTaskCommand => _createUnplannedTaskCommand ??= new DelegateCommand(async () => await _CreateUnplannedTaskCommandExecute(), () => IsNotBusy)
            .ObservesProperty(() => IsNotBusy);

        private DelegateCommand _filterMyTasksCommand;

        /// <summary>
        /// Gets a command for filter my tasks.
        /// </summary>
        public DelegateCommand FilterMyTasksCommand => _filterMyTasksCommand ??= new DelegateCommand(async () => await _FilterMyTasksCommandExecute(), () => IsNotBusy)
            .ObservesProperty(() => IsNotBusy);

        private DelegateCommand<IMyTask> _openDirections;

        /// <summary>
        /// Gets a command for opening directions to my task location.
        /// </summary>
        public DelegateCommand<IMyTask> OpenDirections => _openDirections ??= new DelegateCommand<IMyTask>(async myTask => await _OpenDirectionsExecute(myTask), myTask => !string.IsNullOrEmpty(myTask?.AddressPostCodeAndCity));
        #endregion

        /// <inheritdoc />
        protected override async Task ReorderAcceptCommandExecuteAsync()
        {
            // The base step runs first, then the new order is saved, and finally the filters are
            // reapplied so filtering returns after the reorder.
            await base.ReorderAcceptCommandExecuteAsync();
            await _SaveReorderChangesAsync();
            RefreshFiltersCommand.Execute();
        }

        /// <inheritdoc />
        protected override async Task ReorderOpenCommandExecuteAsync()
        {
            await base.ReorderOpenCommandExecuteAsync();
            // Drops the user's sort so that only the Sequence sort added below applies while
            // reordering. Saving renumbers only DisplayItems, so if the user declines to clear an
            // active filter, hidden tasks keep their old Sequence values.
            ItemsDs.SortDescriptors.Clear();
            if (IsListFiltered)
            {
                if (await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_ReorderingWithFilterOn"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                {
                    ClearFiltersCommand.Execute();
                }
            }

            // Ascending Sequence sort makes the displayed order match the stored order, so
            // dragging changes exactly the positions that will be saved.
            ItemsDs.SortDescriptors.Add(new SortDescriptor { Direction = ListSortDirection.Ascending, PropertyName = nameof(IMyTask.Sequence) });
        }

        private async Task _SaveReorderChangesAsync(bool notify = false)
        {
            if (_ItemsReordered)
            {
                // When notify is true, a declined confirmation returns early and leaves
                // _ItemsReordered set.
                if (notify && !await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_SaveReorderChanges"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
                {
                    return;
                }

                SetIsBusy(Localizer.GetText("Bsy_Saving"));
                // Sequence is numbered from 0 in display order; with three displayed tasks, the
                // first gets 0, the second 1 and the third 2.
                int count = 0;
                foreach (IMyTask myTask in ItemsDs.DisplayItems)
                {
                    myTask.Sequence = count;
                    count++;
                    // Each task is saved on its own, and a failure does not stop the loop; the
                    // result is shown, the busy state is set again and the remaining tasks are
                    // still saved.
                    Result result = await MyTaskService.SaveMyTaskAsync(myTask);
                    if (result.IsFailed)
                    {
                        await ShowResultAsync(result);
                        SetIsBusy(Localizer.GetText("Bsy_Saving"));
                    }
                }

                SetIsNotBusy();
                // Cleared even when some saves failed, so those failures are not retried on the
                // next accept.
                _ItemsReordered = false;
            }
        }

        private async Task _CreateUnplannedTaskCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(MyTaskListViewModel) + " - Create unplanned task");
            await NavigationService.NavigateToAsync("UnplannedTaskEditPage");
        }

        private async Task _ItemTappedCommandExecute(IMyTask myTask)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{nameof(MyTaskListViewModel)} - Item tapped");

            if (myTask == null)
            {
                return;
            }

            // Tasks marked as inconsistent only show a warning and are never opened.
            if (myTask.IsInconsistentData)
            {
                await ShowWarningAsync(Localizer.GetText("Msg_InconsistentData"));
                return;
            }

            // Stores the id for IndexLastOpenedItem and stamps the device's local time zone on the
            // task object itself before it is passed to the tabbed page.
            _lastOpenedItemId = myTask.Id;
            myTask.TimeZone = new TimeZoneInfoExt(TimeZoneInfo.Local);
            await NavigationService.NavigateToAsync("MyTaskTabbedPage", new MyTaskNavigationParams { MyTask = myTask });
        }

        private void _ItemDraggingCommandExecute(ItemDraggingEventArgs args)
        {
            if (args == null)
            {
                return;
            }

            // Only the Drop action marks the list as reordered; every other drag action is
            // ignored.
            if (args.Action == DragAction.Drop)
            {
                _ItemsReordered = true;
            }
        }

        private async Task _FilterMyTasksCommandExecute()
        {
            await NavigationService.NavigateToAsync(Navigation.NavigationConstants.MyTaskFilterPage);
        }

        private async Task _OpenDirectionsExecute(IMyTask myTask)
        {
            Logger.LogActivity(AnalyticsName.Command, "MyTaskListViewModel - Open directions with full address.");
            // Uses the system's LocationId only when the system has both a non-empty
            // CityAndPostCode and a LocationId; otherwise, including when System is null, the
            // task's ContactId is used.
            string contactId = string.IsNullOrEmpty(myTask.System?.CityAndPostCode) || myTask.System?.LocationId == null ? myTask.ContactId : myTask.System.LocationId;
            IContact contact = await _contactService.Value.GetContactAsync(contactId);
            // Without a contact there is no address, so the lookup failure is logged and no dialog
            // is shown.
            if (contact == null)
            {
                Logger.LogActivity(AnalyticsName.Error, $"Failed to obtain contact for contac ID '{contactId}'.");
                return;
            }

            // The map opens only after the user confirms, and it gets the contact's full address
            // rather than the task's postcode and city.
            if (await ShowDialogAsync(string.Empty, Localizer.GetText("Msg_MyTaskStartNavigation"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No")))
            {
                await _mapService.Value.OpenDirectionsAsync(contact.FullAddress);
            }
        }

        private async Task _LoadData()
        {
            Logger.LogActivity(AnalyticsName.Command, nameof(MyTaskListViewModel) + " - Load data");

            List<IMyTask> myTasks = await MyTaskService.GetMyTasksAsync();
            // A null result leaves the current Items untouched, but RaiseDataLoaded is still
            // raised.
            if (myTasks != null)
            {
                if (Items == null)
                {
                    Items = new ObservableCollectionExt<IMyTask>();
                }

                // Reset replaces the contents of the existing collection rather than assigning a
                // new one.
                Items.Reset(myTasks);
                Logger.Log(AnalyticsName.DataLoad, $"My tasks loaded count: {Items?.Count}");
            }

            RaiseDataLoaded();
        }

        /// <inheritdoc />
        public override async Task LoadItemsCommandExecuteAsync()
        {
            // The load runs through RunSafe, and the filter is applied afterwards, so the
            // predicate acts on the freshly loaded items.
            await RunSafe(_LoadData());

            var filter = await _filterService.GetActiveFilterAsync();
            // Search text alone is enough to refresh the filters; in that case FilterPredicate
            // becomes null and only SearchPredicate narrows the list.
            if (filter != null || !SearchText.IsNullOrEmpty())
            {
                FilterPredicate = filter?.GetFilterPredicate();
                RefreshFiltersCommand.Execute();
            }
            else
            {
                ClearFiltersCommand.Execute();
            }
        }

        /// <inheritdoc/>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // While a sync is running nothing is loaded here; the load happens when the sync event
            // reports false or a failure.
            if (MyTaskService.IsSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            }
            else
            {
                LoadItemsCommand.Execute();
            }

            // Runs after the load has been started or skipped, so the stored filter is applied in
            // both cases.
            LoadCurrentFilter(await _filterService.GetActiveFilterAsync());
        }

        /// <inheritdoc />
        public override void OnAppearing()
        {
            base.OnAppearing();
            // Handlers run on the UI thread because they change the busy state and reload the
            // bound list; StoreSubscribedEvent keeps each subscription together with its event.
            StoreSubscribedEvent(_myTaskSyncEvent, _myTaskSyncEvent.Subscribe(_HandleMyTaskSyncEvent, Prism.Events.ThreadOption.UIThread));
            StoreSubscribedEvent(_datasyncFailedEvent, _datasyncFailedEvent.Subscribe(_HandleDataSyncFailedEvent, Prism.Events.ThreadOption.UIThread));
        }

        private void _HandleDataSyncFailedEvent(SyncFailedReason obj)
        {
            // A failed sync still reloads the list, so it leaves the busy state set when the sync
            // started and shows whatever data the task service returns.
            LoadItemsCommand.Execute();
        }

        private void _HandleMyTaskSyncEvent(bool isSynchronizing)
        {
            // True keeps the list busy for the whole sync; false triggers a reload, which brings
            // in the synchronized data.
            if (isSynchronizing)
            {
                SetIsBusy(Localizer.GetText("Bsy_Synchronizing"));
            }
            else
            {
                LoadItemsCommand.Execute();
            }
        }

        /// <inheritdoc />
        public override void Destroy()
        {
            // Only the tap command is reset here before the base cleanup runs.
            _itemTappedCommand = null;
            base.Destroy();
        }
    }
}
