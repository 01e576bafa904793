/*
 * Shows the working times of one task as a grouped, sortable and searchable list, and offers the
 * actions for adding, editing, copying, transferring, deleting and advancing them. A full load
 * first sets the time zone, then synchronizes through the working time service, and then replaces
 * Items with the times of MyTaskItem. Returning from another page is handled in OnNavigatedTo in
 * one of three ways. Copy parameters run the copy. Edit results patch the single affected record.
 * Anything else triggers a full reload. MyTaskItem must be set, from the region context or from
 * ModelChangedEvent, before anything loads. SelectedTimeZoneInfo is mirrored into the task's
 * TimeZone and drives the converted start and end values. Group expand states are saved into
 * CurrentGrouping whenever the view is left or deactivated.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Comparers;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using FluentResults;
using Prism.Commands;
using Prism.Events;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using ListSortDirection = Syncfusion.DataSource.ListSortDirection;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Working time list viewmodel
    /// </summary>
    public class WorkingTimeListViewModel : BaseSfTabListViewModel<WorkingTime>
    {
        #region Members

        private readonly GroupDescriptor DateGroupDescriptor;
        /// <summary>
        /// The constructor keeps this one instance, and _SwitchGroupCommandExecute compares
        /// GroupingParameters against it with Contains to tell which grouping is active. Handing
        /// out a different instance here would make that check fail, and the toggle would always
        /// pick kind-of-work grouping.
        /// </summary>
        private readonly GroupDescriptor KindOfWorkGroupDescriptor;

        /// <summary>
        /// Read by _GetDateGroupDescriptor when it builds the date comparer, so a date descriptor
        /// sorts its groups in whatever direction this holds at creation time. OnSortingInitialized
        /// sets it from the "Start" sort descriptor.
        /// </summary>
        private ListSortDirection _groupSortDirection;
        /// <summary>
        /// Starts as an empty collection so that the Any() calls in the Can* properties have
        /// something to query before the first load.
        /// </summary>
        private ObservableCollectionExt<WorkingTime> _items = new ObservableCollectionExt<WorkingTime>();

        /// <summary>
        /// Set once the system time zone list has been built, so later loads only reselect a zone
        /// and do not rebuild TimeZoneInfos.
        /// </summary>
        private bool _isTimeZonesLoaded;
        private readonly IWorkingTimeSettings _workingTimeSettings;
        private readonly IMyTaskSettings _myTaskSettings;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        /// <summary>
        /// Fetched once in the constructor; the subscription itself is made in OnActiveChanged each
        /// time the view becomes active.
        /// </summary>
        private ModelChangedEvent _modelChangedEvent;
        #endregion

        #region Properties

        /// <summary>
        /// Service for working times
        /// </summary>
        private IWorkingTimeService _workingTimeService { get; }

        private IWorkingTimeFilterService FilterService { get; }

        private IMyTask _myTaskItem;

        public bool CanShowIsBillableFlag => _myTaskSettings.CanShowIsBillableFlag;

        /// <summary>
        /// Task for which list of working times are shown
        /// </summary>
        public IMyTask MyTaskItem
        {
            get => _myTaskItem;
            set => SetProperty(ref _myTaskItem, value);
        }

        /// <summary>
        /// Collection of available working times
        /// </summary>
        public override ObservableCollectionExt<WorkingTime> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        /// <summary>
        /// Indicates whether working times for active user could be transfferd to others
        /// for example to assistant
        /// </summary>
        public bool IsTransferTimesButtonVisible => _localEnvironmentService.IsAllowedFeature(Features.CallarelAssistants);

        /// <summary>
        /// Indicates whether a task has assistants
        /// </summary>
        public bool AssistantsAvailable => _myTaskItem?.HasAssistants ?? false;

        /// <summary>
        /// Indicates if user can transfer any of selected working times to theirs assistant
        /// </summary>
        public bool CanTransferWorkingTimes =>
            CanAddWorkingTime && Items.Any(t => t.IsSelected) && IsNotBusy && AssistantsAvailable;

        /// <summary>
        /// Determines whether any of the selected working time can be copied
        /// </summary>
        public bool CanCopyWorkingTimes => CanAddWorkingTime && Items.Any(t => t.IsSelected) && IsNotBusy;

        /// <summary>
        /// Determines whether any of the selected working time can be deleted
        /// </summary>
        public bool CanDeleteWorkingTimes =>
            MyTaskItem != null &&
            IsNotBusy &&
            _workingTimeService != null &&
            _workingTimeService.CanDeleteWorkingTimes(MyTaskItem) &&
            Items.Any(t => t.IsSelected);

        /// <summary>
        /// Determines whether new working time can be added
        /// </summary>
        public bool CanAddWorkingTime =>
            MyTaskItem != null &&
            IsNotBusy &&
            _workingTimeService != null &&
            _workingTimeService.CanAddWorkingTime(MyTaskItem);

        /// <summary>
        /// Only gates whether _SetSelectedTimeZone builds the picker list; SelectedTimeZoneInfo is
        /// assigned on every load either way.
        /// </summary>
        public bool IsTimezoneSupportEnabled => _workingTimeSettings.IsTimezoneSupportEnabled;

        private ITimeZoneInfoExt _selectedTimeZoneInfo;
        public ITimeZoneInfoExt SelectedTimeZoneInfo
        {
            get => _selectedTimeZoneInfo;
            set
            {
                // Every assignment, including null, is copied to MyTaskItem.TimeZone. Later
                // fetches and saves read the zone from the task, and _SetSelectedTimeZone reads it
                // back on reload, so a chosen zone survives a reload.
                SetProperty(ref _selectedTimeZoneInfo, value);
                if (MyTaskItem != null)
                {
                    MyTaskItem.TimeZone = SelectedTimeZoneInfo;
                }
            }
        }

        /// <summary>
        /// Filled once by _SetSelectedTimeZone, with the task's own zone placed at index 0.
        /// </summary>
        private ObservableCollectionExt<TimeZoneInfoExt> _timeZoneInfos = new ObservableCollectionExt<TimeZoneInfoExt>();
        public ObservableCollectionExt<TimeZoneInfoExt> TimeZoneInfos
        {
            get => _timeZoneInfos;
            set => SetProperty(ref _timeZoneInfos, value);
        }

        /// <summary>
        /// Bool value that indicate if any Group is expanded
        /// </summary>
        public bool IsAnyGroupExpanded => ItemsDs.Groups.Any(x => x.IsExpand);

        /// <summary>
        /// Bool value if the is billable flag could be changed by the user
        /// </summary>
        public bool CanChangeIsBillableFlag => _myTaskSettings.CanChangeIsBillableFlag;
        #endregion

        #region Commands

        private DelegateCommand<WorkingTime> _itemTappedCommand;
        /// <summary>
        /// Has no CanExecute; the handler decides for itself whether the tap opens the editor.
        /// </summary>
        public DelegateCommand<WorkingTime> ItemTappedCommand => _itemTappedCommand ??= new(async (wt) => await _ItemTappedCommandExecute(wt));

        /// <summary>
        /// Command called for adding new working time
        /// </summary>
        private DelegateCommand _addWorkingTimeCommand;
        /// <summary>
        /// Enabled only while CanAddWorkingTime holds. Observing IsNotBusy and MyTaskItem
        /// re-queries CanExecute when either changes. CanAddWorkingTime is also raised explicitly
        /// from the selection and collection change overrides below.
        /// </summary>
        public DelegateCommand AddWorkingTimeCommand => _addWorkingTimeCommand ??=
            new DelegateCommand(async () => await _AddWorkingTimeCommandExecute(), () => CanAddWorkingTime)
                .ObservesProperty(() => IsNotBusy)
                .ObservesProperty(() => MyTaskItem)
                .ObservesProperty(() => CanAddWorkingTime);

        /// <summary>
        /// Transfer requires everything CanAddWorkingTime requires, plus at least one selected item
        /// and a task whose HasAssistants is true. IsTransferTimesButtonVisible only controls
        /// visibility through the feature check and is not part of this condition.
        /// </summary>
        private DelegateCommand _transferWorkingTimeCommand;

        /// <summary>
        /// Command called for transfering selected working times to assistat
        /// </summary>
        public DelegateCommand TransferWorkingTimeCommand =>
            _transferWorkingTimeCommand ??=
                    new DelegateCommand(async () => await _TransferWorkingTimeCommandExecute(), () => CanTransferWorkingTimes)
                        .ObservesProperty(() => IsNotBusy)
                        .ObservesProperty(() => MyTaskItem)
                        .ObservesProperty(() => CanTransferWorkingTimes);

        /// <summary>
        /// Copy requires the add permission plus at least one selected item, because copies are new
        /// working times on a task.
        /// </summary>
        private DelegateCommand _copyWorkingTimeCommand;

        /// <summary>
        /// Command called for copy selected working times
        /// </summary>
        public DelegateCommand CopyWorkingTimeCommand =>
            _copyWorkingTimeCommand ??= (_copyWorkingTimeCommand =
                    new DelegateCommand(async () => await _CopyWorkingTimeCommandExecute(), () => CanCopyWorkingTimes)
                        .ObservesProperty(() => IsNotBusy)
                        .ObservesProperty(() => MyTaskItem)
                        .ObservesProperty(() => CanCopyWorkingTimes));

        /// <summary>
        /// Delete uses the service's own CanDeleteWorkingTimes check for the task, which is
        /// separate from the add permission, and needs at least one selected item.
        /// </summary>
        private DelegateCommand _deleteWorkingTimeCommand;

        /// <summary>
        /// Command called for deleting selected working times
        /// </summary>
        public DelegateCommand DeleteWorkingTimeCommand =>
            _deleteWorkingTimeCommand ??= (_deleteWorkingTimeCommand =
                    new DelegateCommand(async () => await _DeleteWorkingTimeCommandExecute(), () => CanDeleteWorkingTimes)
                        .ObservesProperty(() => IsNotBusy)
                        .ObservesProperty(() => MyTaskItem)
                        .ObservesProperty(() => CanDeleteWorkingTimes));

        /// <summary>
        /// CanExecute receives the tapped item as its parameter. Only IsNotBusy and MyTaskItem are
        /// observed, so a change to an item's Status alone does not re-query it. The handler checks
        /// again before doing anything.
        /// </summary>
        private DelegateCommand<WorkingTime> _moveToNextStateCommand;

        /// <summary>
        /// Shortcut command
        /// (only available for "custom" type of working times)
        ///
        /// Command opens new page for editing single working time which status are set to the next one
        /// </summary>
        public DelegateCommand<WorkingTime> MoveToNextStateCommand =>
            _moveToNextStateCommand ??=
                new DelegateCommand<WorkingTime>(async (WorkingTime w) =>
                            await _MoveToNextStateCommandExecute(w), (WorkingTime w) => _CanAutoEditWorkingTime(w))
                        .ObservesProperty(() => IsNotBusy)
                        .ObservesProperty(() => MyTaskItem);

        /// <summary>
        /// Has no CanExecute; each execution flips between the two grouping modes.
        /// </summary>
        private DelegateCommand _switchGroupCommand;
        /// <summary>
        /// Shortcut command
        /// Command is responsible for switching between working times grup by date and kind of work
        /// </summary>
        public DelegateCommand SwitchGroupCommand => _switchGroupCommand ??= new DelegateCommand(_SwitchGroupCommandExecute);

        /// <summary>
        /// The filter chosen on that page takes effect when OnNavigatedTo runs again, because it
        /// reloads the active filter on every navigation.
        /// </summary>
        private DelegateCommand _filterWorkingTimesCommand;
        /// <summary>
        /// Shortcut command
        /// Command that navigates to the filter page
        /// </summary>
        public DelegateCommand FilterWorkingTimesCommand => _filterWorkingTimesCommand ??=
                            new DelegateCommand(async () => await NavigationService.NavigateToAsync(NavigationConstants.WorkingTimeFilterPage));

        /// <summary>
        /// Recomputes the converted start and end values of the listed items for the currently
        /// selected zone.
        /// </summary>
        private DelegateCommand _onTimeZoneChangedCommand;
        public DelegateCommand OnTimeZoneChangedCommand =>
                _onTimeZoneChangedCommand ??= new(OnTimeZoneChangedCommandExecute);

        private DelegateCommand _onExpandCollapseToggleCommand;
        /// <summary>
        /// Executing this command does nothing.
        /// </summary>
        public DelegateCommand OnExpandCollapseToggleCommand =>
                _onExpandCollapseToggleCommand ??= new(() => { });

        #endregion

        /// <summary>
        /// Initializes a new instance of the WorkingTimeListViewModel
        /// </summary>
        public WorkingTimeListViewModel(
            BaseServices baseServices,
            IWorkingTimeService workingTimeService,
            IWorkingTimeFilterService workingTimeFilterService,
            ISortSettings sortSettings,
            IWorkingTimeSettings workingTimeSettings,
            ILocalEnvironmentService localEnvironmentService,
            IMyTaskSettings myTaskSettings)
            : base(baseServices, sortSettings)
        {
            // The two services are checked here with exceptions; the settings and environment
            // service below go through Ensure.NotNull.
            _workingTimeService = workingTimeService ?? throw new ArgumentNullException(nameof(workingTimeService));
            FilterService = workingTimeFilterService ?? throw new ArgumentNullException(nameof(workingTimeFilterService));

            _workingTimeSettings = Ensure.NotNull(workingTimeSettings, null);
            // Tells the base class which predefined sort group this list uses together with
            // sortSettings.
            SortGroupId = PredefinedSortGroup.SortGroupWorkingTimesId;

            // Case-insensitive substring match on Name, and an empty search shows every item. For
            // example, SearchText "dri" matches "Driving time" because both sides are lowercased
            // first.
            SearchPredicate =
                (WorkingTime w) => string.IsNullOrEmpty(SearchText) || w.Name.ToLowerSafe().Contains(SearchText.ToLower());

            // Both descriptors must exist before _InitGroupingParameters, which puts
            // KindOfWorkGroupDescriptor in the list and so makes kind of work the initial
            // grouping.
            DateGroupDescriptor = _GetDateGroupDescriptor();
            KindOfWorkGroupDescriptor = _GetKindOfWorkGroupDescriptor();

            _InitGroupingParameters();

            _myTaskSettings = Ensure.NotNull(myTaskSettings, nameof(myTaskSettings));
            _localEnvironmentService = Ensure.NotNull(localEnvironmentService, nameof(localEnvironmentService));

            _modelChangedEvent = EventAggr.GetEvent<ModelChangedEvent>();
        }

        #region Overrides
        /// <summary>
        /// After the base call, MyTaskItem is taken from the region context. Then exactly one path
        /// runs: copy parameters, edit results, or a full reload. The active filter is loaded again
        /// at the end of every path.
        /// </summary>
        public override async void OnNavigatedTo(Prism.Regions.Navigation.INavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // MyTaskItem is replaced only when the region context is an IMyTask; otherwise the
            // previous task stays.
            if (navigationContext.NavigationService.Region.Context is IMyTask task)
            {
                MyTaskItem = task;
            }

            // The copy in _DoCopy uses the items still marked IsSelected, so the selection made
            // before leaving for the copy page must still be in place here.
            CopyWorkingTimeParams copyParam = NavigationService.GetParameterValue<CopyWorkingTimeParams>(navigationContext.Parameters);
            if (copyParam != null)
            {
                await _DoCopy(copyParam);
            }
            else
            {
                EditResults<WorkingTime> editParams = NavigationService.GetParameterValue<EditResults<WorkingTime>>(navigationContext.Parameters);
                if (editParams != null)
                {
                    // When the task's zone differs from the selection, for example after it
                    // changed on the edit page, the matching entry is looked up in TimeZoneInfos
                    // so the picker selects an instance from its own list. If no entry matches,
                    // the current selection stays.
                    if (SelectedTimeZoneInfo?.ZoneInfo.Id != MyTaskItem?.TimeZone?.ZoneInfo.Id)
                    {
                        var newZoneInfoForWTimes = TimeZoneInfos.FirstOrDefault(x => x.ZoneInfo.Id == MyTaskItem.TimeZone?.ZoneInfo.Id);
                        SelectedTimeZoneInfo = newZoneInfoForWTimes != null ? newZoneInfoForWTimes : SelectedTimeZoneInfo;
                    }
                    if (SelectedTimeZoneInfo == null)
                    {
                        SelectedTimeZoneInfo = new TimeZoneInfoExt(TimeZoneInfo.Local);
                    }
                    if (MyTaskItem != null)
                    {
                        // Covers the case where neither assignment above ran, so the task's zone
                        // equals the selection before the fetches below use it.
                        MyTaskItem.TimeZone = SelectedTimeZoneInfo;
                    }

                    // Each case fetches the record again by Id with the task's zone instead of
                    // using editParams.Record directly. Added appends it. Modified replaces it
                    // only if it is already listed. None appends it or replaces it depending on
                    // whether it is listed.
                    switch (editParams.EditOperation)
                    {
                        case EditOperation.Added:
                            if (editParams.Record != null && !editParams.Record.Id.IsNullOrEmpty())
                            {
                                WorkingTime workingTimeModel = await _workingTimeService.GetWorkingTimeAsync(editParams.Record.Id, MyTaskItem?.TimeZone?.ZoneInfo);
                                if (workingTimeModel != null)
                                {
                                    Items.Add(workingTimeModel);
                                }
                            }
                            break;
                        // Modified: a record not found in Items is ignored. The new instance is
                        // added before the old one is removed, and it takes IsEditable from the
                        // task.
                        case EditOperation.Modified:
                            if (editParams.Record != null)
                            {
                                WorkingTime oldItem = Items?.FirstOrDefault(t => t.Id == editParams.Record.Id);
                                if (oldItem != null)
                                {
                                    WorkingTime workingTimeModel = await _workingTimeService.GetWorkingTimeAsync(editParams.Record.Id, MyTaskItem?.TimeZone?.ZoneInfo);
                                    if (workingTimeModel != null)
                                    {
                                        workingTimeModel.IsEditable = MyTaskItem?.IsEditable ?? false;
                                        Items.Add(workingTimeModel);
                                        Items.Remove(oldItem);
                                    }
                                }
                            }
                            break;
                        // None: the record may come back without a change reported, so a missing
                        // Id is added and an existing one is refreshed in place of the old
                        // instance.
                        case EditOperation.None:
                            if (editParams.Record != null && !editParams.Record.Id.IsNullOrEmpty())
                            {
                                WorkingTime oldItem = Items?.FirstOrDefault(t => t.Id == editParams.Record.Id);
                                if (oldItem == null)
                                {
                                    WorkingTime workingTimeModel = await _workingTimeService.GetWorkingTimeAsync(editParams.Record.Id, MyTaskItem?.TimeZone?.ZoneInfo);
                                    if (workingTimeModel != null)
                                    {
                                        Items?.Add(workingTimeModel);
                                    }
                                }
                                else
                                {
                                    WorkingTime workingTimeModel = await _workingTimeService.GetWorkingTimeAsync(editParams.Record.Id, MyTaskItem?.TimeZone?.ZoneInfo);
                                    if (workingTimeModel != null)
                                    {
                                        workingTimeModel.IsEditable = MyTaskItem?.IsEditable ?? false;
                                        Items.Add(workingTimeModel);
                                        Items.Remove(oldItem);
                                    }
                                }
                            }
                            break;
                    }

                    // Fetched records carry no converted times yet. All items are converted again
                    // for the selected zone, the data source is refreshed so sorting and grouping
                    // include the patched item, and listeners are told through
                    // DataSourceRefreshedEvent.
                    OnTimeZoneChangedCommandExecute();
                    ItemsDs.Refresh();
                    EventAggr.GetEvent<DataSourceRefreshedEvent>().Publish();
                }
                else
                {
                    LoadItemsCommand.Execute();
                }
            }

            // Awaited after the other paths, so it runs after any copy or patch above has
            // finished.
            LoadCurrentFilter(await FilterService.GetActiveFilterAsync());
        }

        public override void OnNavigatedFrom(Prism.Regions.Navigation.INavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
            _BackupGroupsExpandState();
        }

        public override void OnActiveChanged(object sender, EventArgs args)
        {
            base.OnActiveChanged(sender, args);
            if (IsActive)
            {
                // Handled on the UI thread because the handler replaces MyTaskItem and reloads
                // Items, both of which are bound.
                StoreSubscribedEvent(_modelChangedEvent, _modelChangedEvent.Subscribe(_ModelChangedEvent, ThreadOption.UIThread));
            }
            else
            {
                // Saving the expand state on deactivation as well as on navigation keeps
                // CurrentGrouping current however the view goes away.
                _BackupGroupsExpandState();
            }
        }

        /// <summary>
        /// Rebuilds CurrentGrouping from the groups currently in the data source, keyed by group
        /// key with the expanded flag as value. For example, groups A (expanded) and B (collapsed)
        /// give {A: true, B: false}.
        /// </summary>
        private void _BackupGroupsExpandState()
        {
            // Created on first use and cleared each time, so keys left over from the other
            // grouping mode do not remain.
            CurrentGrouping ??= new Dictionary<object, bool>();

            CurrentGrouping.Clear();
            foreach (GroupResult group in ItemsDs.Groups)
            {
                CurrentGrouping.Add(group.Key, group.IsExpand);
            }
        }

        private void _ModelChangedEvent(IMyTask task)
        {
            // The received task replaces the current one, and the whole list is reloaded for it.
            MyTaskItem = task;
            LoadItemsCommand.Execute();
        }

        /// <summary>
        /// Loads working times and synchronize data if possible
        /// </summary>
        public override async Task LoadItemsCommandExecuteAsync()
        {
            // The order matters. The zone is set first so MyTaskItem.TimeZone holds a value for
            // the load. Synchronization comes before loading so the list reflects the synchronized
            // data. The load runs through RunSafe.
            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - Load data");
            _SetSelectedTimeZone();
            await _SyncData();
            await RunSafe(_LoadWorkingTimes(IndmConfirmationObjectType.Actual));
        }

        /// <summary>
        /// Uses the task's zone, or the local zone when the task has none. With time zone support
        /// enabled and no list built yet, it wraps all system zones and removes the one with the
        /// same Id. It then inserts the task's zone at index 0, so the entry selected below is the
        /// one in the list.
        /// </summary>
        private void _SetSelectedTimeZone()
        {
            var timeZone = MyTaskItem?.TimeZone ?? new TimeZoneInfoExt(TimeZoneInfo.Local);
            if (IsTimezoneSupportEnabled && !_isTimeZonesLoaded)
            {
                var zones = TimeZoneInfo.GetSystemTimeZones().Select(x => new TimeZoneInfoExt(x)).ToList();
                var foundZone = zones.FirstOrDefault(x => x.ZoneInfo.Id == timeZone.ZoneInfo.Id);
                if (foundZone != null)
                {
                    zones.Remove(foundZone);
                }
                // The cast requires the task's zone to be a TimeZoneInfoExt instance; a different
                // ITimeZoneInfoExt implementation would throw here.
                zones.Insert(0, (TimeZoneInfoExt)timeZone);
                TimeZoneInfos.Reset(zones);
                _isTimeZonesLoaded = true;
            }
            // Through the setter, this also writes the zone back to MyTaskItem, so a task without
            // a zone receives the local zone.
            SelectedTimeZoneInfo = timeZone;
        }

        /// <summary>
        /// Asynchronously loads and shows times for given task
        /// </summary>
        /// <param name="workingTimeType">type of times to be shown</param>
        /// <returns></returns>
        private async Task _LoadWorkingTimes(IndmConfirmationObjectType workingTimeType)
        {
            // Without a task or a task Id nothing is requested, and Items keeps whatever it held
            // before.
            if (MyTaskItem == null || MyTaskItem.Id.IsNullOrEmpty())
            {
                return;
            }

            List<WorkingTime> workingTimesModels = await _workingTimeService
                                                   .GetWorkingTimesAsync(MyTaskItem, workingTimeType);
            // A null result leaves Items unchanged, while an empty list clears it through Reset
            // below.
            if (workingTimesModels != null)
            {
                if (Items == null)
                {
                    Items = new ObservableCollectionExt<WorkingTime>();
                }
                // Replaces the contents of the existing collection rather than assigning a new
                // one, unless Items was null just above.
                Items.Reset(workingTimesModels);

                Logger.Log(Logging.Abstractions.AnalyticsName.DataLoad, $"{Items.Count} Working times loaded for Resource: {MyTaskItem.Id}");
            }
        }

        /// <summary>
        /// Converts each item's Start and End into the selected zone for display. For example, a
        /// Start representing 08:00 UTC becomes 10:00 for a zone at UTC+02:00. Without a selected
        /// zone, the converted values are cleared instead of converted.
        /// </summary>
        private void OnTimeZoneChangedCommandExecute()
        {
            if (SelectedTimeZoneInfo != null)
            {
                foreach (var item in ItemsDs.Items)
                {
                    if (item is WorkingTime wTime)
                    {
                        // Assigning null before the new value changes the property twice, so a
                        // setter that skips equal values still notifies the view.
                        wTime.StartInTimezone = null;
                        wTime.StartInTimezone = wTime.Start != null ? TimeZoneInfo.ConvertTime(wTime.Start.Value, SelectedTimeZoneInfo.ZoneInfo) : null;
                        wTime.EndInTimezone = null;
                        wTime.EndInTimezone = wTime.End != null ? TimeZoneInfo.ConvertTime(wTime.End.Value, SelectedTimeZoneInfo.ZoneInfo) : null;
                    }
                }
            }
            else
            {
                foreach (var item in ItemsDs.Items)
                {
                    if (item is WorkingTime wTime)
                    {
                        wTime.StartInTimezone = null;
                        wTime.EndInTimezone = null;
                    }
                }
            }
        }

        #endregion

        #region AddCommand

        /// <summary>
        /// Creates new working time elements and opens page for editing
        /// </summary>
        /// <returns>The add command execute.</returns>
        private async Task _AddWorkingTimeCommandExecute()
        {
            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - Add");

            // MyTaskItem is dereferenced without a check; CanAddWorkingTime, the command's
            // CanExecute, already requires it to be non-null. The billable default comes from the
            // task's order item.
            bool isBillableFlag = await _workingTimeService.GetIsBillableFlagFromOrderItem(MyTaskItem.OrderItemId, MyTaskItem.IsService);
            // The new record has no Id yet, is of type Actual and kind Worktime, and is bound to
            // the task through ResourceAllocationId.
            WorkingTime newWorkingTimeModel = new()
            {
                IsBillable = isBillableFlag,
                ResourceAllocationId = MyTaskItem.Id,
                ObjectType = IndmConfirmationObjectType.Actual,
                KindOfWork = WELDAVIK.DataModel.Enums.Confirmation.IndmKindOfWork.Worktime,
            };

            // If the return navigation carries EditResults, OnNavigatedTo fetches the saved record
            // by Id and adds it to the list.
            await NavigationService.NavigateToAsync(NavigationConstants.WorkingTimeEditPage, new WorkingTimeParams
            {
                WorkingTime = newWorkingTimeModel,
                MyTask = MyTaskItem
            });
        }

        #endregion

        #region ItemTapped

        /// <summary>
        /// Opens page for modifying selected working time
        /// </summary>
        /// <returns>The add command execute.</returns>
        private async Task _ItemTappedCommandExecute(WorkingTime workingTime)
        {

            // The editor opens only while SelectMode is Multiple; in any other mode the tap is
            // ignored here.
            if (SelectMode != Syncfusion.ListView.XForms.SelectionMode.Multiple)
            {
                return;
            }

            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - Open");

            if (workingTime == null)
            {
                return;
            }

            // The edit page receives a deep copy, so changes there do not touch the listed
            // instance until OnNavigatedTo replaces it.
            await NavigationService.NavigateToAsync(NavigationConstants.WorkingTimeEditPage, new WorkingTimeParams
            {
                WorkingTime = workingTime.DeepCopy(),
                MyTask = MyTaskItem
            });
        }
        #endregion

        #region TransferCommand

        /// <summary>
        /// Opens page for copying working times to other assistant resource
        /// </summary>
        /// <returns></returns>
        private async Task _TransferWorkingTimeCommandExecute()
        {
            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - TransferWorkingTime");

            // CanExecute is checked again because the command may still run after the state has
            // changed.
            if (!CanTransferWorkingTimes)
            {
                return;
            }

            await NavigationService.NavigateToAsync(NavigationConstants.TransferWorkingTimePage, new CopyWorkingTimeParams
            {
                SourceTask = MyTaskItem
            });
        }

        #endregion

        #region CopyCommand

        /// <summary>
        /// Opens a page for copy selected working times
        ///
        /// In cases when user selects only one times, navigates to the other page
        /// </summary>
        /// <returns>The edit command execute.</returns>
        private async Task _CopyWorkingTimeCommandExecute()
        {

            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - Copy");

            if (!CanCopyWorkingTimes)
            {
                return;
            }

            // A single selection goes to a page that edits one prefilled copy. Several selected
            // items go to the bulk copy page with only the source task.
            List<WorkingTime> selectedWorkingTimesModels = Items.Where(x => x.IsSelected).ToList();

            if (selectedWorkingTimesModels.Count == 1)
            {
                WorkingTime workingTimeModel = new();
                // The copy starts without the original's Id, expenses and expense total, so it is
                // saved as a new working time without expenses.
                selectedWorkingTimesModels.First().CopyPropertiesTo(workingTimeModel, null, "Id", "Expenses", "TotalExpenseAmount");
                await NavigationService.NavigateToAsync(NavigationConstants.CopySingleWorkingTimePage, new WorkingTimeParams
                {
                    WorkingTime = workingTimeModel,
                    MyTask = MyTaskItem
                });
            }
            else
            {

                await NavigationService.NavigateToAsync(NavigationConstants.CopyWorkingTimePage, new CopyWorkingTimeParams
                {
                    SourceTask = MyTaskItem
                });
            }
        }

        /// <summary>
        /// Copies given times into given tasks
        /// </summary>
        /// <param name="copyParams">Data from the NavigationParameters</param>
        private async Task _DoCopy(CopyWorkingTimeParams copyParams)
        {
            // Copies the items still marked IsSelected with the parameters returned from the copy
            // page. Afterwards every item is deselected and the service's result is shown.
            SetIsBusy(Localizer.GetText("Bsy_Copying"));

            (Result loadResult, List<WorkingTime> workingTimeModels) = await _workingTimeService
                                                    .CopyWorkingTimes(Items.Where(t => t.IsSelected).ToList(), copyParams);
            SetIsNotBusy();

            // The selection is cleared whatever the copy result was.
            foreach (WorkingTime item in Items)
            {
                item.IsSelected = false;
            }

            //check if have to show copy workingtimes from other tasks
            //can not add times from other tasks because of incompatibility with Calendar filtering
            if (!workingTimeModels.IsNullOrEmpty())
            {
                foreach (WorkingTime workingTimeModel in workingTimeModels)
                {
                    // Only copies whose ResourceAllocationId equals the current task's Id are
                    // added; copies made into other tasks are not shown here.
                    if (workingTimeModel.ResourceAllocationId == MyTaskItem.Id)
                    {
                        Items.Add(workingTimeModel);
                    }
                }
            }

            await ShowResultAsync(loadResult);
        }

        #endregion

        #region DeleteCommand

        /// <summary>
        /// Deletes selected working times, ask for confirmation
        /// </summary>
        /// <returns>The edit command execute.</returns>
        private async Task _DeleteWorkingTimeCommandExecute()
        {

            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - Delete");

            if (!CanDeleteWorkingTimes)
            {
                return;
            }

            // Declining the dialog ends the command without changing anything.
            if (!await ShowDialogAsync(string.Empty, Localizer.GetText("Dlg_DeleteSelected"), Localizer.GetText("Dlg_Delete"), Localizer.GetText("Btn_Cancel")))
            {
                return;
            }

            var toRemove = new List<WorkingTime>();
            // The selected items are captured before deleting, so the list enumerated below does
            // not change while Items is modified.
            List<WorkingTime> selectedWorkingTimesModels = Items.Where(t => t.IsSelected).ToList();

            SetIsBusy(Localizer.GetText("Bsy_Deleting"));

            foreach (WorkingTime item in selectedWorkingTimesModels)
            {
                try
                {
                    // Each item is deleted separately. If one fails, its error is shown, the busy
                    // state is set again, and the loop continues with the rest.
                    await _workingTimeService.DeleteWorkingTimeAsync(item, true);
                    toRemove.Add(item);
                }
                catch (Exception ex)
                {
                    await ShowExceptionAsync(ex, Localizer.GetText("Err_WorkingTimeDeleteFailed"));
                    SetIsBusy(Localizer.GetText("Bsy_Deleting"));
                }
            }
            SetIsNotBusy();

            // Only items whose delete succeeded are removed. For example, with three selected and
            // the second failing, the first and third disappear and the second stays selected.
            if (!Items.IsNullOrEmpty() && !toRemove.IsNullOrEmpty())
            {
                foreach (WorkingTime workingTime in toRemove)
                {
                    Items.Remove(workingTime);
                }
            }
            // Synchronizes after deleting.
            await _SyncData();
        }

        #endregion

        #region MoveToNextState

        /// <summary>
        /// Indicates whether based on the current state of the time and current user permissions,
        /// single time could be set to the next state automatically
        /// </summary>
        private bool _CanAutoEditWorkingTime(WorkingTime wt)
        {
            // Requires the view to be idle, a task, the service's edit permission for this item,
            // and a status other than Finished.
            return IsNotBusy && MyTaskItem != null && _workingTimeService != null && _workingTimeService.CanEditWorkingTime(MyTaskItem, wt)
                && wt.Status != WorkingTimeStatus.Finished;
        }

        /// <summary>
        /// Automatically sets the given times to the next state
        /// </summary>
        /// <returns>The edit command execute.</returns>
        private async Task _MoveToNextStateCommandExecute(WorkingTime wt)
        {
            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, "WorkingTimeListViewModel - Move to next state");

            if (!_CanAutoEditWorkingTime(wt))
            {
                return;
            }

            // The state is changed on a deep copy, so the listed item stays as it was if
            // validation or saving fails.
            WorkingTime wtToChange = wt.DeepCopy();
            _workingTimeService.ChangeWorkingTimeState(wtToChange);

            // A failed validation is shown to the user and nothing is saved.
            Result validationResult = await _workingTimeService.IsValid(wtToChange);
            if (validationResult.IsFailed)
            {
                await ShowResultAsync(validationResult);
                return;
            }

            SetIsBusy(Localizer.GetText("Bsy_Saving"));
            // MyTaskItem.TimeZone must be non-null here because its ZoneInfo is read directly.
            var res = await _workingTimeService.SaveWorkingTimeAsync(wtToChange, true, MyTaskItem.TimeZone.ZoneInfo);
            SetIsNotBusy();

            if (res.IsSuccess)
            {
                // The listed item is replaced with the instance returned by the save, and data is
                // synchronized afterwards.
                _ReplaceWorkingTimeInList(wt, res.Value);
                await _SyncData();
            }
            else
            {
                await ShowResultAsync(res.ToResult());
            }
        }

        private void _ReplaceWorkingTimeInList(WorkingTime oldValue, WorkingTime newValue)
        {
            // Matches by Id, because the saved instance differs from the listed one. If the item
            // is no longer listed, nothing is changed.
            WorkingTime toRemove = Items.FirstOrDefault(t => t.Id == oldValue.Id);
            if (toRemove == null)
            {
                return;
            }

            Items.Remove(toRemove);
            Items.Add(newValue);
            // Like the edit path in OnNavigatedTo, the new item needs its converted times, a data
            // source refresh and the refresh event.
            OnTimeZoneChangedCommandExecute();
            ItemsDs.Refresh();
            EventAggr.GetEvent<DataSourceRefreshedEvent>().Publish();
        }

        private async Task _SyncData()
        {
            // Shows the synchronizing busy text and, if synchronization fails, the synchronization
            // error text through RunSafe.
            await RunSafe(_workingTimeService.SynchronizeAsync(false),
                                    Localizer.GetText("Bsy_Synchronizing"),
                                    Localizer.GetText("Err_SynchronizationFailed"));
        }

        #endregion

        #region Group

        private void _SwitchGroupCommandExecute()
        {
            // When kind-of-work grouping is active, it is replaced by a fresh date descriptor
            // built with the current _groupSortDirection. Otherwise the kept kind-of-work instance
            // is put back.
            if (GroupingParameters.Contains(KindOfWorkGroupDescriptor))
            {
                GroupingParameters.Clear();
                GroupingParameters.Add(_GetDateGroupDescriptor());
            }
            else
            {
                GroupingParameters.Clear();
                GroupingParameters.Add(KindOfWorkGroupDescriptor);
            }

            // GroupingParameters alone does not regroup the view, so the data source's descriptors
            // are replaced with its contents and refreshed.
            ItemsDs.GroupDescriptors.Clear();
            foreach (GroupDescriptor item in GroupingParameters)
            {
                ItemsDs.GroupDescriptors.Add(item);
            }

            ItemsDs.Refresh();
        }

        #endregion
        #region Notifying Property Changed

        /// <summary>
        /// Selection changes affect the Can* properties. Raising them lets the commands that
        /// observe them re-query CanExecute.
        /// </summary>
        protected override void OnItemSelectionChanged()
        {
            base.OnItemSelectionChanged();
            RaisePropertyChanged(nameof(CanAddWorkingTime));
            RaisePropertyChanged(nameof(CanCopyWorkingTimes));
            RaisePropertyChanged(nameof(CanDeleteWorkingTimes));
            RaisePropertyChanged(nameof(CanTransferWorkingTimes));
        }

        /// <summary>
        /// Adding or removing items can change whether anything is selected, so the same properties
        /// are raised again.
        /// </summary>
        protected override void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsCollectionChanged(sender, e);
            RaisePropertyChanged(nameof(CanAddWorkingTime));
            RaisePropertyChanged(nameof(CanCopyWorkingTimes));
            RaisePropertyChanged(nameof(CanDeleteWorkingTimes));
            RaisePropertyChanged(nameof(CanTransferWorkingTimes));
        }

        #endregion

        #region Destroy
        public override void Destroy()
        {
            // Dropping the cached commands means any later access to these properties creates new
            // command instances.
            _addWorkingTimeCommand = null;
            _copyWorkingTimeCommand = null;
            _deleteWorkingTimeCommand = null;
            _itemTappedCommand = null;
            _moveToNextStateCommand = null;
            base.Destroy();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Initializes the list of descriptors which defines how data are grouped
        /// </summary>
        private void _InitGroupingParameters()
        {
            // The initial grouping is by kind of work and uses the instance stored by the
            // constructor.
            GroupingParameters = new List<GroupDescriptor> { KindOfWorkGroupDescriptor };
        }

        protected override void OnSortingInitialized()
        {
            base.OnSortingInitialized();
            // Group order follows the direction of the "Start" sort descriptor, and defaults to
            // Ascending when there is none.
            _groupSortDirection = SortDescriptors?.FirstOrDefault(t => t.PropertyName == "Start")?.Direction ?? ListSortDirection.Ascending;
            // This lookup matches by PropertyName, so any date descriptor is replaced by one built
            // with the direction just read.
            GroupDescriptor dateGroupDescriptor = GroupingParameters.FirstOrDefault(t => t.PropertyName == "DateOfWork");
            if (dateGroupDescriptor != null)
            {
                GroupingParameters.Remove(dateGroupDescriptor);
                GroupingParameters.Add(_GetDateGroupDescriptor());
            }
        }

        /// <summary>
        /// Creates the group descriptor object that defines how
        /// working times are grouped by date
        /// </summary>
        private GroupDescriptor _GetDateGroupDescriptor() =>
            new GroupDescriptor
            {
                PropertyName = "DateOfWork",
                Comparer = new DateTimeGroupComparer(Localizer.CurrentCulture, _groupSortDirection),
                KeySelector = (obj) =>
                {
                    // Items are grouped under their Start date, formatted as a short date in the
                    // current culture. Items without a Start share one group under the localized
                    // plans label. Only WorkingTime objects may reach this selector.
                    var wTime = obj as WorkingTime;
                    return wTime!.Start != null ?
                                        wTime.Start?.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture) :
                                        Localizer.GetText("Lbl_WorkingTimeGroupHeaderPlans");
                }
            };

        /// <summary>
        /// Creates the group descriptor object that defines how
        /// working times are grouped by kind of work
        /// </summary>
        private GroupDescriptor _GetKindOfWorkGroupDescriptor() =>
            new GroupDescriptor
            {
                PropertyName = "KindOfWork",
                Comparer = new KindOfWorkGroupComparer(Localizer),
                KeySelector = (obj) =>
                {
                    var wTime = obj as WorkingTime;
                    // The description of KindOfWork is used as a localization key, so group
                    // headers show the translated kind of work.
                    var descr = wTime!.KindOfWork.GetDescription();
                    var value = Localizer.GetText(descr);
                    return value;
                }
            };
        #endregion

        /// <summary>
        /// Maps each group key to whether that group was expanded when the state was last saved.
        /// _BackupGroupsExpandState refills it on navigation away and on deactivation.
        /// </summary>
        public Dictionary<object, bool> CurrentGrouping;
    }
}
