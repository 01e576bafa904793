/*
 * Backs the screen for one task, which is shown as tabs inside a region. The constructor sets up
 * that region, and the task arrives later through the navigation parameters in OnNavigatedTo.
 * Commands are offered through a popup menu whose items depend on the task's status and on feature
 * settings; most of them just navigate to another page and pass along the current task. Completing
 * a task is the long path: it asks about materials, assistants' time entries and working-time
 * records, closes or removes records, finishes the assistant tasks, uploads files, saves the
 * Finished status, syncs, and can send service requests. A subscribed status event keeps the shown
 * task's status current, and Destroy removes that subscription and the region.
 */
namespace ALTEVO.CALLAREL.Client.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.DataModelLocal;
    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
    using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
    using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
    using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
    using ALTEVO.CALLAREL.Client.Interfaces.Settings;
    using ALTEVO.CALLAREL.Client.Logging.Abstractions;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Models.Dialogs;
    using ALTEVO.CALLAREL.Client.Models.MyTasks;
    using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
    using ALTEVO.CALLAREL.Client.Models.Settings;
    using ALTEVO.CALLAREL.Client.Navigation;
    using ALTEVO.CALLAREL.Client.Services;
    using ALTEVO.CALLAREL.Client.Styles;
    using WELDAVIK.DataModel.Enums.Confirmation;
    using FluentResults;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Navigation;
    using Prism.Regions;
    using Prism.Regions.Navigation;
    using Xamarin.Forms;

    using MenuItem = ALTEVO.CALLAREL.Client.Models.MenuItem;

    /// <summary>
    /// Derived view models can change the region key, the assistant-tab flag and the menu through
    /// the virtual members GetRegionInfo, IsAssistantTab and _GetMenu.
    /// </summary>
    public class MyTaskViewModel : BaseViewModel
    {
        /// <summary>
        /// The Lazy-wrapped services are only reached through .Value, so each underlying instance
        /// is created on first use rather than when the view model is built.
        /// </summary>
        private readonly Lazy<IWorkingTimeService> _workingTimeService;
        private readonly Lazy<IMaterialService> _materialService;
        private readonly Lazy<IMyTaskService> _myTaskService;
        private readonly Lazy<IProtocolService> _protocolService;
        private readonly Lazy<IAttachmentService> _attachmentService;
        /// <summary>
        /// Protected so derived view models can read the same task settings, for example when they
        /// build their own menu.
        /// </summary>
        protected readonly Lazy<IMyTaskSettings> _myTaskSettings;
        protected readonly ILocalEnvironmentService _localEnvironmentService;
        private readonly IServiceRequestService _serviceRequestService;
        private readonly IServiceRequestSettings _serviceRequestSettings;
        /// <summary>
        /// Font family used for every menu item icon, looked up once from the "FontMaterial"
        /// resource in the constructor.
        /// </summary>
        protected readonly OnPlatform<string> _fontMaterialFamily;
        private readonly ICalendarService _calendarService;
        /// <summary>
        /// Filled by GetRegionInfo during construction; RegionName and the default tab URI in
        /// OnNavigatedTo both come from it.
        /// </summary>
        protected RegionInfo _regionInfo;
        private ISyncService SyncService { get; }
        protected ITabSettings TabSettings { get; }
        private IRegionManager RegionManager { get; }

        /// <summary>
        /// Each command is built the first time its property is read and then cached in one of
        /// these fields, so bindings and the menu share the same instance.
        /// </summary>
        private DelegateCommand _openMenuCommand;
        private DelegateCommand _completeTaskCommand;
        private DelegateCommand _showTaskDetailCommand;
        private DelegateCommand _createActivityCommand;
        private DelegateCommand _rejectTaskCommand;
        private DelegateCommand _restartTaskCommand;
        private DelegateCommand _createUnplannedTaskCommand;
        private DelegateCommand _createServiceRequestCommand;
        private DelegateCommand _calendarEventCommand;
        private DelegateCommand _manageProtocolsCommand;

        /// <summary>
        /// Set just before the menu popup opens. Closing the popup brings this page back and calls
        /// OnNavigatedTo, which clears the flag and skips reloading the task and the tabs.
        /// </summary>
        private bool _isMenuOpen;
        /// <summary>
        /// Token from the status-event subscription; Destroy needs it to unsubscribe.
        /// </summary>
        private readonly SubscriptionToken _subscriptionToken;
        private string _regionName;
        /// <summary>
        /// Region journal entry captured on each OnNavigatedTo, so coming back to the page reopens
        /// the tab that was last shown.
        /// </summary>
        private IRegionNavigationJournalEntry _lastNavigationEntry;

        private IMyTask _myTaskItem;

        /// <summary>
        /// The order matters here: the region info must exist before RegionName is read and before
        /// the tab views are registered, and the event subscription comes last.
        /// </summary>
        public MyTaskViewModel(
            BaseServices baseServices,
            Lazy<IMyTaskService> myTaskService,
            Lazy<IWorkingTimeService> workingTimeService,
            Lazy<IMaterialService> materialService,
            ILocalEnvironmentService localEnvironmentService,
            Lazy<IMyTaskSettings> myTaskSettings,
            Lazy<IProtocolService> protocolService,
            Lazy<IAttachmentService> attachmentService,
            IServiceRequestService serviceRequestService,
            IServiceRequestSettings serviceRequestSettings,
            ITabSettings tabSettings,
            ISyncService syncService,
            IRegionManager regionManager,
            ICalendarService calendarService)
            : base(baseServices)
        {
            this._myTaskService = myTaskService.NotNull();
            this._protocolService = protocolService.NotNull();
            this._workingTimeService = workingTimeService.NotNull();
            this._materialService = materialService.NotNull(nameof(materialService));
            this.TabSettings = tabSettings.NotNull();
            this.RegionManager = regionManager.NotNull();
            this._attachmentService = attachmentService.NotNull();
            this._localEnvironmentService = localEnvironmentService.NotNull();
            this._myTaskSettings = myTaskSettings.NotNull();
            // Resolves the icon font resource once, so _GetMenu does not look it up on every menu
            // open.
            this._fontMaterialFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontMaterial");
            this.SyncService = syncService ?? throw new ArgumentNullException(nameof(syncService));
            this._serviceRequestService = serviceRequestService.NotNull(nameof(serviceRequestService));
            this._serviceRequestSettings = serviceRequestSettings.NotNull(nameof(serviceRequestSettings));
            this._calendarService = calendarService.NotNull(nameof(calendarService));

            // This virtual call runs inside the base constructor, so an override executes before
            // any derived constructor body has run.
            this.GetRegionInfo();
            // Reads the region name that GetRegionInfo just stored; every later region lookup in
            // this class goes through this name.
            this.RegionName = this._regionInfo.RegionName;
            // Registers the tab views with the region up front, so the RequestNavigate call in
            // OnNavigatedTo has views to navigate to.
            this.TabSettings.RegisterViewsToRegion(this.RegionManager, this._regionInfo);

            // Every published task id triggers a status lookup through
            // _HandleTaskStatusUpdatedEvent; the async lambda does not block the publisher.
            this._subscriptionToken = this.EventAggr.GetEvent<TaskStatusUpdatedEvent>().
                Subscribe(async (id) => await this._HandleTaskStatusUpdatedEvent(id));
        }

        /// <summary>
        /// The base class uses the my-task tabbed region key; an override can point the same screen
        /// at a different region.
        /// </summary>
        protected virtual void GetRegionInfo()
        {
            this._regionInfo = this.TabSettings.GetInitializedRegionInfo(RegionKeyNames.MyTaskTabbedPageRegion);
        }

        /// <summary>
        /// Each read goes through .Value, so binding to this property creates the settings instance
        /// if it does not exist yet.
        /// </summary>
        public bool CanShowIsBillableFlag => this._myTaskSettings.Value.CanShowIsBillableFlag;

        /// <summary>
        /// Always false here; a derived view model can override it to mark its tab as the assistant
        /// variant.
        /// </summary>
        public virtual bool IsAssistantTab => false;

        public string RegionName
        {
            get => this._regionName;
            set => this.SetProperty(ref this._regionName, value);
        }

        /// <summary>
        /// Replacing the task raises change notices for MyTaskId and MyTaskName, which are derived
        /// from it. It also re-evaluates the commands that observe MyTaskItem.
        /// </summary>
        public IMyTask MyTaskItem
        {
            get => this._myTaskItem;
            set => this.SetProperty(ref this._myTaskItem, value, () =>
                {
                    this.RaisePropertyChanged(nameof(this.MyTaskId));
                    this.RaisePropertyChanged(nameof(this.MyTaskName));
                });
        }

        private int _selectedTab;

        public int SelectedTab
        {
            get => this._selectedTab;
            set => this.SetProperty(ref this._selectedTab, value);
        }

        /// <summary>
        /// Null when no task has been received yet.
        /// </summary>
        public string MyTaskId => this.MyTaskItem?.Id;

        /// <summary>
        /// Falls back to a localized placeholder both when there is no task and when the task has
        /// no name.
        /// </summary>
        public string MyTaskName => this.MyTaskItem?.Name ?? this.Localizer.GetText("Ttl_MyTaskNoName");

        private MyTaskNavigationParams _tabParams;

        /// <summary>
        /// Set from the navigation parameters and cleared again in OnNavigatedFrom, so a requested
        /// TabToFocusOn only applies to the arrival that carried it.
        /// </summary>
        public MyTaskNavigationParams TabParams
        {
            get => this._tabParams;
            set => this.SetProperty(ref this._tabParams, value);
        }

        /// <summary>
        /// Has no CanExecute, so the menu can always be opened, even before a task is set.
        /// </summary>
        public DelegateCommand OpenMenuCommand => this._openMenuCommand ?? (this._openMenuCommand = new DelegateCommand(async () =>
                                                      {
                                                          await this._OpenMenuExecute();
                                                      }));

        /// <summary>
        /// CanExecute needs a task whose status is at most Started, which relies on the order of
        /// the status enum. ObservesProperty re-checks this each time MyTaskItem raises a change.
        /// </summary>
        public DelegateCommand CompleteTaskCommand => this._completeTaskCommand ?? (this._completeTaskCommand = new DelegateCommand(async () =>
                                                          {
                                                              await this._CompleteTaskCommandExecute();
                                                          }, () =>
                                                          {
                                                              return this.MyTaskItem != null &&
                                                                     this.MyTaskItem.Status <= IndmConfirmationStatus.Started;
                                                          }).ObservesProperty(() => this.MyTaskItem));

        /// <summary>
        /// Has no CanExecute; the handler passes along the current task even when it is null.
        /// </summary>
        public DelegateCommand ShowTaskDetailCommand => this._showTaskDetailCommand ?? (this._showTaskDetailCommand = new DelegateCommand(this._ShowTaskDetailCommandExecute));

        /// <summary>
        /// Only needs a task to be present; the status does not matter.
        /// </summary>
        public DelegateCommand CreateActivityCommand => this._createActivityCommand ?? (this._createActivityCommand = new DelegateCommand(async () =>
                                                            {
                                                                await this._CreateActivityCommandExecute();
                                                            }, () =>
                                                            {
                                                                return this.MyTaskItem != null;
                                                            }).ObservesProperty(() => this.MyTaskItem));

        /// <summary>
        /// Uses the same status bound as completing the task: Started or any earlier status.
        /// </summary>
        public DelegateCommand RejectTaskCommand => this._rejectTaskCommand ?? (this._rejectTaskCommand = new DelegateCommand(async () =>
                                                        {
                                                            await this._RejectTaskCommandExecute();
                                                        }, () =>
                                                        {
                                                            return this.MyTaskItem != null && this.MyTaskItem.Status <= IndmConfirmationStatus.Started;
                                                        }).ObservesProperty(() => this.MyTaskItem));

        /// <summary>
        /// The opposite bound: Restart is only possible once the status has reached Finished or a
        /// later status.
        /// </summary>
        public DelegateCommand RestartTaskCommand => this._restartTaskCommand ?? (this._restartTaskCommand = new DelegateCommand(async () =>
                                                         {
                                                             await this._RestartTaskCommandExecute();
                                                         }, () =>
                                                         {
                                                             return this.MyTaskItem != null &&
                                                                    this.MyTaskItem.Status >= IndmConfirmationStatus.Finished;
                                                         }).ObservesProperty(() => this.MyTaskItem));

        /// <summary>
        /// Offered for open tasks only, meaning Started or any earlier status.
        /// </summary>
        public DelegateCommand CreateUnplannedTaskCommand => this._createUnplannedTaskCommand ?? (this._createUnplannedTaskCommand = new DelegateCommand(async () =>
                                                                 {
                                                                     await this._CreateUnplannedTaskCommandExecute();
                                                                 }, () =>
                                                                 {
                                                                     return this.MyTaskItem != null &&
                                                                            this.MyTaskItem.Status <= IndmConfirmationStatus.Started;
                                                                 }).ObservesProperty(() => this.MyTaskItem));

        public DelegateCommand CreateServiceRequestCommand => this._createServiceRequestCommand ?? (this._createServiceRequestCommand = new DelegateCommand(async () =>
                                                                  {
                                                                      await this._CreateServiceRequestCommandExecute();
                                                                  }, () =>
                                                                  {
                                                                      return this.MyTaskItem != null;
                                                                  }).ObservesProperty(() => this.MyTaskItem));

        /// <summary>
        /// Has no CanExecute; the execute method itself checks whether the calendar is enabled.
        /// </summary>
        public DelegateCommand CalendarEventCommand => this._calendarEventCommand ?? (this._calendarEventCommand = new DelegateCommand(async () =>
                                                           {
                                                               await this._CalendarEventCommandExecute();
                                                           }));

        public DelegateCommand ManageProtocolsCommand => this._manageProtocolsCommand ?? (this._manageProtocolsCommand = new DelegateCommand(async () =>
                                                             {
                                                                 await this._ManageProtocolsCommandExecute();
                                                             }));

        /// <summary>
        /// The menu is built when it opens, so its items reflect the task's status at that moment
        /// and are not updated while the popup stays open.
        /// </summary>
        private async Task _OpenMenuExecute()
        {
            var menuParams = new MenuParams { MenuItems = this._GetMenu() };

            // The flag must be set before navigating, because the popup's return ends up in
            // OnNavigatedTo.
            this._isMenuOpen = true;
            await this.NavigationService.NavigateToAsync<MenuParams>(NavigationConstants.MenuPopupView, menuParams);
        }

        private async Task _CalendarEventCommandExecute()
        {
            // Returns without a message when the calendar is disabled; in that case _GetMenu also
            // leaves out the calendar item.
            if (!this._calendarService.IsCalendarEnabled)
            {
                return;
            }

            // The task is passed under the CalendarEventEntity key so the calendar page can find
            // it among its parameters.
            await this.NavigationService.NavigateToAsync(NavigationConstants.CalendarEventPage, NavigationParameterKey.CalendarEventEntity, this.MyTaskItem);
        }

        private async Task _ManageProtocolsCommandExecute()
        {
            // Navigates by page name and passes the current task.
            await this.NavigationService.NavigateToAsync("OrderProtocolsListPage", this.MyTaskItem);
        }

        /// <summary>
        /// Runs as a chain of checks: materials, whether the task may finish, assistants' time
        /// entries, preset records and open records, then the online rule. Any declined dialog or
        /// failed check returns before the first change is made. Only after that does it remove
        /// records, close records, finish assistant tasks, upload files, save, sync and send
        /// service requests.
        /// </summary>
        private async Task _CompleteTaskCommandExecute()
        {
            this.Logger.LogActivity(AnalyticsName.Command, "MyTaskViewModel - Complete task", logLevel: LogLevel.Information);

            if (this.MyTaskItem == null)
            {
                this.Logger.Log(AnalyticsName.Error, "MyTaskViewModel - Complete task - MyTaskItem is NULL");
                return;
            }

            // Return true if the user has selected yes after displaying a confirmation message
            var canContinue = true;

            // Check confirmation
            if (this.MyTaskItem.IsService && this._myTaskSettings.Value.CanCheckMaterialIsBooked)
            {
                // Counts materials that are Confirmed and have a positive volume. For example,
                // (Confirmed, 0) together with (Confirmed, 2) gives a count of 1 and no warning,
                // while (Confirmed, 0) alone gives 0 and shows the warning.
                var materialBookCount =
                    (await this._materialService.Value.GetMaterialsAsync(this.MyTaskItem)).ToList()
                        .Count(x => x.Status == MaterialStatus.Confirmed && x.Volume > 0);

                if (materialBookCount == 0)
                {
                    var yesNoResult = await this.ShowDialogAsync(
                        this.Localizer.GetText("Dlg_Warning"),
                        this.Localizer.GetText("Dlg_ActionCompleteTask_NoMaterialBooked"),
                        this.Localizer.GetText("Dlg_Continue"),
                        this.Localizer.GetText("Dlg_Cancel"));

                    canContinue = yesNoResult;
                    if (!canContinue)
                    {
                        return;
                    }
                }
            }

            // A failed finish check is shown to the user and stops the method before any dialog
            // about time records appears.
            var result = await this._myTaskService.Value.CanFinishTaskAsync(this.MyTaskItem);
            if (result.IsFailed)
            {
                await this.ShowResultAsync(result);
                return;
            }

            // Asks only when the service reports assistants with empty time entries; Cancel stops
            // here and nothing has been changed yet.
            if (await this._myTaskService.Value.HasAssistantsEmptyTimeEntries(this.MyTaskItem))
            {
                var yesNoResult = await this.ShowDialogAsync(
                    this.Localizer.GetText("Dlg_Warning"),
                    this.Localizer.GetText("Dlg_ActionCompleteTask_AssistantEmptyWorktime"),
                    this.Localizer.GetText("Dlg_Continue"),
                    this.Localizer.GetText("Dlg_Cancel"));

                canContinue = yesNoResult;
                if (!canContinue)
                {
                    return;
                }
            }

            // Run as busy
            this.SetIsBusy(this.Localizer.GetText("Bsy_PleaseWait"));

            // Records are loaded in the task's own time zone, and this one list feeds both the
            // removal set and the closing set below.
            var workingTimes = await this._workingTimeService.Value.GetWorkingTimesAsync(this.MyTaskItem.Id, this.MyTaskItem.TimeZone.ZoneInfo);
            // A preset record has no start, no end and a positive scheduled time. For example,
            // ScheduledTime 1:30 with Start and End null is removed, while a zero or null
            // scheduled time keeps the record.
            var workingTimesToDelete = workingTimes.Where(wt =>
                    wt.Start == null &&
                    wt.End == null &&
                    wt.ScheduledTime != null &&
                    wt.ScheduledTime > TimeSpan.Zero).ToList();

            // Busy is cleared before the dialogs, so the busy overlay does not cover them.
            this.SetIsNotBusy();

            // This dialog only asks; the preset records are not removed until after the online
            // check further down.
            if (workingTimesToDelete.Any())
            {
                var yesNoResult = await this.ShowDialogAsync(
                    this.Localizer.GetText("Dlg_Warning"),
                    this.Localizer.GetText("Dlg_ActionCompleteTask_ExistingPresetRecord"),
                    this.Localizer.GetText("Dlg_Continue"),
                    this.Localizer.GetText("Dlg_Cancel"));

                canContinue = yesNoResult;
            }

            if (!canContinue)
            {
                return;
            }

            // Open records have a start and no end. Because preset records always have a null
            // start, no record can be in both lists.
            var workingTimesToFinish = workingTimes.Where(wt =>
                    wt.Start != null && wt.End == null).ToList();

            if (workingTimesToFinish.Any())
            {
                var yesNoResult = await this.ShowDialogAsync(
                    this.Localizer.GetText("Dlg_Warning"),
                    this.Localizer.GetText("Dlg_ActionCompleteTask_ExistingUnfinishedRecord"),
                    this.Localizer.GetText("Dlg_Continue"),
                    this.Localizer.GetText("Dlg_Cancel"));

                canContinue = yesNoResult;
            }

            if (!canContinue)
            {
                return;
            }

            // When completing offline is not allowed, the user must be online. If not, the method
            // stops here, before any preset record is deleted or open one closed.
            canContinue = this._myTaskSettings.Value.CanCompleteTaskIfOffline;
            if (!canContinue)
            {
                // When completing offline is not allowed, the result of the online check decides
                // whether to go on.
                canContinue = await this.IsOnlineAsync(this.Localizer.GetText("Dlg_MustBeOnlineForSyncFinishedTawk"));
            }

            if (!canContinue)
            {
                return;
            }

            this.SetIsBusy(this.Localizer.GetText("Bsy_PleaseWait"));

            // Removal and closing pass isNotifyWorkingTimeChanged false, so the service is asked
            // not to send a change notice for each record.
            foreach (var workingTime in workingTimesToDelete)
            {
                await this._workingTimeService.Value.DeleteWorkingTimeAsync(workingTime, isNotifyWorkingTimeChanged: false);
            }

            this.SetIsBusy(this.Localizer.GetText("Bsy_Saving"));

            // One end value is computed before the loop and set on every open record, with the
            // current time taken at minute resolution.
            var end = DateTimeOffset.Now.Floor(DateTimeResolution.Minute);
            foreach (var workingTime in workingTimesToFinish)
            {
                workingTime.End = end;
                await this._workingTimeService.Value.SaveWorkingTimeAsync(workingTime, isNotifyWorkingTimeChanged: false);
            }

            if (canContinue)
            {
                // Announces that completion has begun; TaskCompletionEndedEvent below is its
                // counterpart.
                this.EventAggr.GetEvent<TaskCompletionStartedEvent>().Publish();

                // A failed assistant task is reported but does not stop completing the main task.
                // Assistant tasks saved before the failure stay finished, unless the main task is
                // set back below; then each assistant task takes back the status it had here.
                var assistantStatuses = (await this._myTaskService.Value.GetAssistentsTasksAsync(this.MyTaskItem)).ToDictionary(t => t, t => t.Status);
                // Stops at the first assistant task that fails to save. Assistant tasks after that
                // one keep their old status, and the failure is only shown to the user.
                var assistantsResult = await this.FinishAssistantsTasks(this.MyTaskItem);
                if (assistantsResult.IsFailed)
                {
                    await this.ShowResultAsync(assistantsResult);
                }

                // Attachments are handled before protocols. Each one asks the user first, and each
                // is skipped when there is no connection or the task has no OrderItem.
                await this._UploadAttachments();
                await this._UploadProtocols();

                // A synchronisation or attachment upload that is still running is waited for, so
                // that the full sync below runs and sends the finished status.
                this.SetIsBusy(this.Localizer.GetText("Bsy_Synchronizing"));
                // Polls every 500 ms until neither a sync nor an attachment upload is running, so
                // the full sync below does not overlap with one.
                while (this.SyncService.IsSynchronizing || this.SyncService.IsAnyAttachmentSynchronizing)
                {
                    await Task.Delay(500);
                }

                var isSyncDone = false;
                if (!this.SyncService.IsSynchronizing && !this.SyncService.IsAnyAttachmentSynchronizing)
                {
                    // The status is set on the shown task before saving. If the save fails, the
                    // error is shown but the sync is still tried.
                    this.MyTaskItem.Status = IndmConfirmationStatus.Finished;
                    var taskSaveResult = await this._myTaskService.Value.SaveMyTaskAsync(this.MyTaskItem);
                    if (taskSaveResult.IsFailed)
                    {
                        await this.ShowResultAsync(taskSaveResult);
                    }

                    try
                    {
                        this.SetIsBusy(this.Localizer.GetText("Bsy_Synchronizing"));
                        // Syncs everything. isSyncDone becomes true only when this call returns
                        // without throwing.
                        await this.SyncService.SyncAllAsync(true);
                        isSyncDone = true;
                        // After a successful sync the screen is left and a success toast is shown
                        // for 2000 ms; the later back navigations check isSyncDone so that this is
                        // not done twice.
                        await this.NavigationService.NavigateBackAsync();
                        await this.ShowToastAsync(this.Localizer.GetText("Dlg_TaskCompleted"), ToastType.Success, 2000);
                    }
                    catch (Exception ex)
                    {
                        // Any exception during the sync, the back navigation or the toast counts
                        // as a failed sync and triggers the revert below.
                        isSyncDone = false;
                        await this.ShowExceptionAsync(ex, this.Localizer.GetText("Err_SynchronizationFailed"));
                    }
                    finally
                    {
                        this.SetIsNotBusy();
                    }

                    // If the save or the sync failed, the task is set back to Started locally so it
                    // is not left finished on the device while the server still has it open. This
                    // reverts to Started whatever the status was before; the assistant tasks take
                    // back the statuses they had.
                    if (!isSyncDone || taskSaveResult.IsFailed)
                    {
                        this.MyTaskItem.Status = IndmConfirmationStatus.Started;
                        var revertResult = await this._myTaskService.Value.SaveMyTaskAsync(this.MyTaskItem);
                        if (revertResult.IsFailed)
                        {
                            await this.ShowResultAsync(revertResult);
                        }

                        foreach (var assistantStatus in assistantStatuses)
                        {
                            assistantStatus.Key.Status = assistantStatus.Value;
                            revertResult = await this._myTaskService.Value.SaveMyTaskAsync(assistantStatus.Key);
                            if (revertResult.IsFailed)
                            {
                                await this.ShowResultAsync(revertResult);
                            }
                        }
                    }
                }

                // Service requests are sent after completion even when the save or the sync
                // failed, provided the settings allow it.
                if (this._serviceRequestSettings.CanSendServiceRequestAfterTaskCompletion)
                {
                    this.SetIsBusy(this.Localizer.GetText("Bsy_SendingServiceRequests"));
                    try
                    {
                        // Synchronizes before sending so the service starts from current data, and
                        // again after a successful send.
                        await this._serviceRequestService.SynchronizeAsync(true);
                        // Only the service requests for the current task are sent.
                        var sendResult = await this._serviceRequestService.SendServiceRequestsAsync(this.MyTaskItem);
                        if (sendResult.IsFailed)
                        {
                            await this.ShowResultAsync(sendResult);
                            // On a failed send the screen is left right away, unless the
                            // sync already left it, so the completion-ended event is not
                            // published on this path.
                            if (!isSyncDone)
                            {
                                await this.NavigationService.NavigateBackAsync();
                            }

                            return;
                        }

                        await this._serviceRequestService.SynchronizeAsync(true);
                    }
                    finally
                    {
                        this.SetIsNotBusy();
                    }
                }

                // Reached after the service request step, or straight away when that step is
                // turned off in the settings.
                this.EventAggr.GetEvent<TaskCompletionEndedEvent>().Publish();
                // The screen is left here only when the sync block has not left it already.
                if (!isSyncDone)
                {
                    await this.NavigationService.NavigateBackAsync();
                }
            }
        }

        /// <summary>
        /// Loads the assistant tasks of the main task and finishes them one at a time. It returns
        /// the first failed save unchanged and skips the rest; with no assistant tasks it returns
        /// Ok.
        /// </summary>
        private async Task<Result> FinishAssistantsTasks(IMyTask mainTask)
        {
            foreach (var assistantTask in await this._myTaskService.Value.GetAssistentsTasksAsync(mainTask))
            {
                var finishResult = await this.FinishAssistantTask(assistantTask);
                if (finishResult.IsFailed)
                {
                    return finishResult;
                }
            }

            return Result.Ok();
        }

        /// <summary>
        /// Sets Finished on the object before saving it. When the save fails, the object still
        /// holds Finished in memory and the failed result goes back to the caller.
        /// </summary>
        private async Task<Result> FinishAssistantTask(IMyTask assistantTask)
        {
            assistantTask.Status = IndmConfirmationStatus.Finished;
            var saveResult = await this._myTaskService.Value.SaveMyTaskAsync(assistantTask);
            if (saveResult.IsFailed)
            {
                return saveResult;
            }

            return Result.Ok();
        }

        private async Task _UploadProtocols()
        {
            // Without a connection it returns at once: no dialog is shown and nothing is uploaded.
            if (!this.ConnectivityService.IsConnected())
            {
                return;
            }

            // Busy with no text while the protocols are loaded; it is cleared again before the
            // dialog.
            this.SetIsBusy(string.Empty);
            if (this.MyTaskItem?.OrderItem == null)
            {
                return;
            }

            var protocols = await this._protocolService.Value.GetProtocolsAsync(this.MyTaskItem);
            // Only protocols marked ToUpload are offered; the dialog message includes their count.
            var notUploadedProtocols = protocols.Where(t => t.CloudStatus == AttachmentCloudStatus.ToUpload).ToList();

            this.SetIsNotBusy();

            if (notUploadedProtocols?.Any() == true)
            {
                var yesNoResult = await this.ShowDialogAsync(
                    title: this.Localizer.GetText("Dlg_Warning"),
                    message: this.Localizer.GetText("Dlg_QuestionUploadProtocols", notUploadedProtocols.Count),
                    acceptButtonText: this.Localizer.GetText("Dlg_Yes"),
                    cancellationButtonText: this.Localizer.GetText("Dlg_No"));
                if (yesNoResult)
                {
                    // RunSafe runs the sync with the busy text and the error text it is given, so
                    // a failure is reported rather than ending task completion.
                    await this.RunSafe(
                        this._protocolService.Value.SyncProtocolsAsync(notUploadedProtocols, true, true),
                        this.Localizer.GetText("Bsy_SyncProtocols"),
                        this.Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        private async Task _UploadAttachments()
        {
            // Same pattern as _UploadProtocols, applied to attachments of the Attachment type.
            if (!this.ConnectivityService.IsConnected())
            {
                return;
            }

            this.SetIsBusy(string.Empty);
            if (this.MyTaskItem?.OrderItem == null)
            {
                return;
            }

            var attachments = await this._attachmentService.Value.GetAttachmentsAsync(this.MyTaskItem, IndmAttachmentType.Attachment);
            // Only attachments marked ToUpload are counted and offered; when there are none, no
            // dialog is shown.
            var notUploadedAttachments = attachments.Where(t => t.CloudStatus == AttachmentCloudStatus.ToUpload).ToList();

            this.SetIsNotBusy();

            if (notUploadedAttachments.Any())
            {
                var yesNoResult = await this.ShowDialogAsync(
                    title: this.Localizer.GetText("Dlg_Warning"),
                    message: this.Localizer.GetText("Dlg_QuestionFinishTaskUploadAttachments", notUploadedAttachments.Count),
                    acceptButtonText: this.Localizer.GetText("Dlg_Yes"),
                    cancellationButtonText: this.Localizer.GetText("Dlg_No"));
                if (yesNoResult)
                {
                    // The attachments the user agreed to are passed to RunSafe along with the busy
                    // and error texts.
                    await this.RunSafe(
                        this._attachmentService.Value.SyncAttachmentsAsync(notUploadedAttachments, true, true),
                        this.Localizer.GetText("Bsy_SyncAttachments"),
                        this.Localizer.GetText("Err_SynchronizationFailed"));
                }
            }
        }

        /// <summary>
        /// Used as a synchronous DelegateCommand handler, which is why it is async void; the
        /// current task is passed to the detail page.
        /// </summary>
        private async void _ShowTaskDetailCommandExecute()
        {
            this.Logger.LogActivity(AnalyticsName.Command, "MyTaskViewModel - Show task detail", logLevel: LogLevel.Information);

            await this.NavigationService.NavigateToAsync("MyTaskDetailPage", this.MyTaskItem, false);
        }

        /// <summary>
        /// Logs the action, then goes to the activity editor for the current task. With no task it
        /// only writes an error log entry.
        /// </summary>
        private async Task _CreateActivityCommandExecute()
        {
            this.Logger.LogActivity(AnalyticsName.Command, "MyTaskViewModel - Create activity", logLevel: LogLevel.Information);

            if (this.MyTaskItem == null)
            {
                this.Logger.Log(AnalyticsName.Error, "MyTaskViewModel - Create activity - MyTaskItem is NULL");
                return;
            }

            await this.NavigationService.NavigateToAsync("ActivityEditPage", this.MyTaskItem);
        }

        private async Task _CreateServiceRequestCommandExecute()
        {
            // Logs the runtime type name, so derived view models show up under their own name in
            // the activity log.
            this.Logger.LogActivity(AnalyticsName.Command, $"{this.GetType().Name} - Create service request", logLevel: LogLevel.Information);

            if (this.MyTaskItem == null)
            {
                this.Logger.Log(AnalyticsName.Error, "MyTaskViewModel - Create service request - MyTaskItem is NULL");
                return;
            }

            await this.NavigationService.NavigateToAsync("ServiceRequestEditPage", this.MyTaskItem);
        }

        /// <summary>
        /// Checks synchronously whether rejection is allowed, then opens the reject popup; the
        /// rejection itself is done there.
        /// </summary>
        private async Task _RejectTaskCommandExecute()
        {
            this.Logger.LogActivity(AnalyticsName.Command, "MyTaskViewModel - Reject task", logLevel: LogLevel.Information);

            if (this.MyTaskItem == null)
            {
                this.Logger.Log(AnalyticsName.Error, "MyTaskViewModel - Reject task - MyTaskItem is NULL");
                return;
            }

            // A failed check is shown to the user and no popup opens.
            var result = this._myTaskService.Value.CanRejectTask(this.MyTaskItem);
            if (result.IsFailed)
            {
                await this.ShowResultAsync(result);
                return;
            }

            await this.NavigationService.NavigateToAsync(NavigationConstants.RejectTaskPopup, this.MyTaskItem);
        }

        /// <summary>
        /// After the restart check and a yes answer, sets the task back to Created and saves it.
        /// </summary>
        private async Task _RestartTaskCommandExecute()
        {
            this.Logger.LogActivity(AnalyticsName.Command, "MyTaskViewModel - Reject task", logLevel: LogLevel.Information);

            if (this.MyTaskItem == null)
            {
                this.Logger.Log(AnalyticsName.Error, "MyTaskViewModel - Reject task - MyTaskItem is NULL");
                return;
            }

            var result = this._myTaskService.Value.CanRestartTask(this.MyTaskItem);
            if (result.IsFailed)
            {
                await this.ShowResultAsync(result);
                return;
            }

            var yesNoResult = await this.ShowDialogAsync(
                this.Localizer.GetText("Dlg_RestartTask"),
                this.Localizer.GetText("Msg_RestartTask"),
                this.Localizer.GetText("Dlg_Yes"),
                this.Localizer.GetText("Dlg_No"));
            if (yesNoResult)
            {
                // The previous status is kept so that a failed save can put it back in memory, and
                // the task does not show Created when that was never stored.
                var backupstate = this.MyTaskItem.Status;
                this.MyTaskItem.Status = IndmConfirmationStatus.Created;
                var taskSaveRes = await this._myTaskService.Value.SaveMyTaskAsync(this.MyTaskItem);
                if (taskSaveRes.IsFailed)
                {
                    await this.ShowResultAsync(taskSaveRes);
                    this.MyTaskItem.Status = backupstate;
                }
            }
        }

        /// <summary>
        /// With no task it returns quietly, before any logging.
        /// </summary>
        private async Task _CreateUnplannedTaskCommandExecute()
        {
            if (this.MyTaskItem == null)
            {
                return;
            }

            this.Logger.LogActivity(AnalyticsName.Command, "MyTaskViewModel - Create unplanned task", logLevel: LogLevel.Information);

            // The unplanned task editor gets a new object filled from the current task, so edits
            // there are made on that new object and not on the task shown here.
            IMyTask newTask = new MyTask();
            this.MyTaskItem.CopyPropertiesTo(newTask);

            await this.NavigationService.NavigateToAsync("UnplannedTaskEditPage", newTask);
        }

        /// <summary>
        /// Builds the popup entries in a fixed order with ids "1" to "8". Create activity, service
        /// request and protocols are always added, and the other entries depend on status or
        /// settings.
        /// </summary>
        protected virtual List<MenuItem> _GetMenu()
        {
            var menuItems = new List<MenuItem>();

            // A lifted comparison: with no task, null <= Started is false, so Complete is left
            // out. The Reject and Restart checks behave the same way.
            if (this.MyTaskItem?.Status <= IndmConfirmationStatus.Started)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "1",
                    Title = this.Localizer.GetText("Btn_CompleteTask"),
                    IconFont = "\uE876",
                    IconFontFamily = this._fontMaterialFamily,
                    Command = this.CompleteTaskCommand,
                });
            }

            // Always added; the command's own CanExecute still needs a task before it can run.
            menuItems.Add(new MenuItem
            {
                Id = "2",
                Title = this.Localizer.GetText("Mnu_CreateActivity"),
                IconFont = "\uE886",
                IconFontFamily = this._fontMaterialFamily,
                Command = this.CreateActivityCommand,
            });

            if (this.MyTaskItem?.Status <= IndmConfirmationStatus.Started)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "3",
                    Title = this.Localizer.GetText("Mnu_RejectTask"),
                    IconFont = "\uE14C",
                    IconFontFamily = this._fontMaterialFamily,
                    Command = this.RejectTaskCommand,
                });
            }

            // Restart is offered only from Finished upwards, as its command's CanExecute needs.
            if (this.MyTaskItem?.Status >= IndmConfirmationStatus.Finished)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "4",
                    Title = this.Localizer.GetText("Mnu_RestartTask"),
                    IconFont = "\uE042",
                    IconFontFamily = this._fontMaterialFamily,
                    Command = this.RestartTaskCommand
                });
            }

            // Needs both the planning feature and the unplanned-task setting.
            if (this._localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning) && this._myTaskSettings.Value.UnplannedTaskEnabled)
            {
                // Hidden only for an unplanned task with no reference order. For example,
                // IsUnplannedTask true with an empty ReferenceOrder hides it, while a reference
                // order or an ordinary task shows it. With no task at all, !(null ?? false) is
                // true, so the item is added.
                if (!(this.MyTaskItem?.IsUnplannedTask ?? false) || !this.MyTaskItem.ReferenceOrder.IsNullOrEmpty())
                {
                    menuItems.Add(new MenuItem
                    {
                        Id = "5",
                        Title = this.Localizer.GetText("Mnu_CreateUnplannedTask"),
                        IconFont = "\uF23A",
                        IconFontFamily = this._fontMaterialFamily,
                        Command = this.CreateUnplannedTaskCommand,
                    });
                }
            }

            // Matches the check inside _CalendarEventCommandExecute, so the item only appears when
            // it can do something.
            if (this._calendarService.IsCalendarEnabled)
            {
                menuItems.Add(new MenuItem
                {
                    Id = "6",
                    Title = this.Localizer.GetText("Mnu_Event"),
                    IconFont = "\uE878",
                    IconFontFamily = this._fontMaterialFamily,
                    Command = this.CalendarEventCommand,
                });
            }

            // Always added, like the protocols item below.
            menuItems.Add(new MenuItem
            {
                Id = "7",
                Title = this.Localizer.GetText("Mnu_CreateServiceRequest"),
                IconFont = "\uE869",
                IconFontFamily = this._fontMaterialFamily,
                Command = this.CreateServiceRequestCommand,
            });

            menuItems.Add(new MenuItem
            {
                Id = "8",
                Title = this.Localizer.GetText("Mnu_OrdersProtocols"),
                IconFont = "\uE8B0",
                IconFontFamily = this._fontMaterialFamily,
                Command = this.ManageProtocolsCommand,
            });

            return menuItems;
        }

        /// <summary>
        /// Updates only the status of the shown task, and only when the lookup succeeds and the
        /// event names the task shown; with no task shown nothing changes.
        /// </summary>
        private async Task _HandleTaskStatusUpdatedEvent(string myTaskId)
        {
            // The status is looked up before checking the id, so every published event causes one
            // service call, including events about other tasks.
            var taskStatus = await this._myTaskService.Value.GetTaskStatus(myTaskId);
            if (taskStatus.IsSuccess && this.MyTaskItem?.Id == myTaskId)
            {
                // Sets Status on the existing object; MyTaskItem itself is not replaced.
                this.MyTaskItem.Status = taskStatus.Value;
            }
        }

        /// <summary>
        /// Override Xamarin Forms Life-cycle, called when the current view is displayed on the screen.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Only for current tabs (not for menu view)
            if (this._isMenuOpen)
            {
                this._isMenuOpen = false;
                return;
            }

            // The base handling runs before the task and the tabs are set up.
            base.OnNavigatedTo(parameters);

            // A missing parameter or a parameter with no task keeps the task and TabParams from
            // the previous visit.
            var res = this.NavigationService.GetParameterValue<MyTaskNavigationParams>(parameters);
            if (res?.MyTask != null)
            {
                // Navigated from MyTask list or redirect
                this.TabParams = res;
                this.MyTaskItem = res.MyTask;

                // The task is marked as read each time this screen receives it.
                await this._myTaskService.Value.SetIsRead(this.MyTaskItem);

                // The region's context carries the task, so the tab views inside the region can
                // reach it.
                this.RegionManager.Regions[this.RegionName].Context = this.MyTaskItem;
            }

            // The tab is chosen in this order: TabToFocusOn from the navigation parameters, then
            // the region journal's current entry, then the default URI from the tab settings.
            var navigateUri = this.TabSettings.GetDefaultNavigationUri(this._regionInfo.RegionKey);

            // Read from the region journal before navigating, so on a return visit it still points
            // at the tab the user left.
            this._lastNavigationEntry = this.RegionManager.Regions[this.RegionName].NavigationService.Journal.CurrentEntry;

            if (this.TabParams?.TabToFocusOn != null)
            {
                // The tab's Name is used as a relative URI within the region.
                navigateUri = new Uri(this.TabParams.TabToFocusOn.Name, UriKind.RelativeOrAbsolute);
            }
            else if (this._lastNavigationEntry != null)
            {
                navigateUri = this._lastNavigationEntry.Uri;
            }

            // The incoming parameters are passed on to the tab view.
            this.RegionManager.RequestNavigate(this.RegionName, navigateUri, parameters);
        }

        /// <summary>
        /// Override Xamarin Forms Life-cycle method, called when the current view is destroyed or change to another view.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Clearing TabParams means a later return, for example back from the detail page,
            // reopens the last tab instead of the tab requested earlier.
            base.OnNavigatedFrom(parameters);

            this.TabParams = null;
        }

        /// <summary>
        /// Unsubscribes first so that no status lookups arrive during teardown, then clears the
        /// cached Complete command and removes the region registered in the constructor.
        /// </summary>
        public override void Destroy()
        {
            this.EventAggr.GetEvent<TaskStatusUpdatedEvent>().Unsubscribe(this._subscriptionToken);
            this._completeTaskCommand = null;
            this.TabSettings.DestroyRegion(this.RegionManager, this.RegionName);

            base.Destroy();
        }
    }
}
