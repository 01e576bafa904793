/*
 * Synchronizes the app's local offline tables, attachments, documents and calendar events with the
 * server, and clears that local data when asked. SyncAllAsync is called directly or through
 * DataSyncRequiredEvent. It builds stages from Func<Task> lists chosen by the enabled features,
 * runs them one by one through the thread manager, and forwards progress as DataSyncCounterChanged
 * events. IsSynchronizing and _hasSyncFailed are shared by SyncAllAsync, CancelSyncAsync and the
 * main-thread callback that reports the outcome. PublishDataSyncFailedEvent turns a failure into a
 * SyncFailedReason before DataSyncFailedEvent is raised on the main thread. GetSyncTableInfosAsync
 * and HasAnyPendingOperationAsync report per-table state separately from any running sync.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.DataModel.Enums;
using FluentResults;
using Microsoft.WindowsAzure.MobileServices;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Essentials;
using SQLiteException = Microsoft.WindowsAzure.MobileServices.SQLiteStore.SQLiteException;
namespace ALTEVO.CALLAREL.Client.Services {
    /// <summary>
    /// Most dependencies are wrapped in Lazy, so each service is resolved only when its .Value is
    /// first read. The event aggregator is taken directly because the constructor subscribes
    /// through it at once.
    /// </summary>
    public class SyncService : ISyncService {
        /// <summary>
        /// Every dependency is checked for null and throws ArgumentNullException naming the
        /// parameter. The documentService argument is the one stored as _systemAttachmentService.
        /// </summary>
        public SyncService(Lazy<IAppDataContext> dataContext,
            Lazy<IAttachmentService> attachmentService,
            Lazy<IServiceRequestAttachmentService> serviceRequestAttachmentService, Lazy<IActivityAttachmentService> activityAttachmentService,
            Lazy<ISystemAttachmentService> documentService, IEventAggregator eventAggregator, Lazy<IAnalyticLogger> logger, Lazy<IThreadManagerService> threadManagerService,
            Lazy<ILocalizer> localizer, ILocalEnvironmentService localEnvironmentService, Lazy<IApplicationSettings> syncSettings, Lazy<ICalendarService> calendarService) {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            _systemAttachmentService = documentService ?? throw new ArgumentNullException(nameof(documentService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _threadManager = threadManagerService ?? throw new ArgumentNullException(nameof(threadManagerService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _localEnvironmentService = localEnvironmentService ?? throw new ArgumentNullException(nameof(localEnvironmentService));
            _activityAttachmentService = activityAttachmentService ?? throw new ArgumentNullException(nameof(activityAttachmentService));
            _serviceRequestAttachmentService = serviceRequestAttachmentService ?? throw new ArgumentNullException(nameof(serviceRequestAttachmentService));
            _syncSettings = syncSettings ?? throw new ArgumentNullException(nameof(syncSettings));
            _calendarService = calendarService ?? throw new ArgumentNullException(nameof(calendarService));

            // The bool payload of DataSyncRequiredEvent becomes forceSyncSettings, so a publisher
            // can bypass the Off setting for SyncTablesByConnection. The handler is an async
            // lambda, so Publish returns once the lambda reaches its first await instead of
            // waiting for the whole sync.
            _eventAggregator.GetEvent<DataSyncRequiredEvent>().Subscribe(
                async v => await SyncAllAsync(v));
        }
        /// <summary>
        /// Only SyncAllAsync sets this: true once its guards pass, false in its finally block
        /// before the outcome events are queued to the main thread.
        /// </summary>
        public bool IsSynchronizing { get; private set; }
        /// <summary>
        /// Covers the general, service request and activity attachment services. The system
        /// attachment service used by the documents stage is not part of this check.
        /// </summary>
        public bool IsAnyAttachmentSynchronizing => _attachmentService.Value.IsSynchronizing || _serviceRequestAttachmentService.Value.IsSynchronizing || _activityAttachmentService.Value.IsSynchronizing;
        /// <summary>
        /// Set from outside this class. When true, PublishDataSyncFailedEvent reports any sync
        /// failure as AppSuspended, whatever the exception was.
        /// </summary>
        public bool IsAppOnSleep { get; set; } = false;
        /// <summary>
        /// Runs every applicable stage once and passes forceSyncSettings to every table and
        /// attachment sync that takes it. Exceptions thrown inside the stage loop do not escape:
        /// they are classified, logged and published, and DataSyncEndedEvent is queued in every
        /// such case.
        /// </summary>
        public async Task SyncAllAsync(bool forceSyncSettings = false) {
            // Both guards return silently. A skipped call publishes no started, failed or ended
            // event.
            if(IsSynchronizing || IsAnyAttachmentSynchronizing)
                return;
            // forceSyncSettings only overrides the Off value here; any other
            // SyncTablesByConnection value passes this check either way.
            if(!forceSyncSettings && _syncSettings.Value.SyncTablesByConnection == SyncByConnectionType.Off)
                return;
            // The flag is reset only after the guards, so a call that returns early leaves the
            // failure flag of a running sync untouched.
            _hasSyncFailed = false;
            IsSynchronizing = true;
            // The timed analytic spans the whole run, because the using block encloses the stage
            // loop and the finally block.
            using(_logger.Value.LogTimedAnalytic("SyncAllAsync")) {
                _eventAggregator.GetEvent<DataSyncStartedEvent>().Publish();
                try {
                    // Stages are added in one order and run in another. The loop sorts by Order,
                    // so documents (3) run before attachments (4) even though they are added after
                    // them.
                    var runInfos = new List<DataSyncRunInfo>();
                    // The helper given to Tasks only builds a list of delegates. No table sync
                    // starts until the thread manager runs this stage.
                    var runInfo = new DataSyncRunInfo {
                        StageName = _localizer.Value.GetText("Lbl_MasterData"),
                        Tasks = _SyncMasterDataAsync(forceSyncSettings), Order = 1
                    };
                    runInfos.Add(runInfo);
                    runInfo = new DataSyncRunInfo {
                        StageName = _localizer.Value.GetText("Lbl_MainData"), Tasks = _SyncMainDataAsync(forceSyncSettings), Order = 2
                    };
                    runInfos.Add(runInfo);
                    runInfo = new DataSyncRunInfo {
                        StageName = _localizer.Value.GetText("Lbl_Attachments"), Tasks = SyncAttachments(forceSyncSettings),
                        Order = 4
                    };
                    runInfos.Add(runInfo);
                    // Documents and calendar events become stages only when Planning or Projects
                    // is enabled. Example: with only Time enabled there are three stages with
                    // Order 1, 2 and 4, so attachments is reported as stage 3 of 3. With Planning
                    // enabled there are five stages, reported 1 to 5 in Order.
                    if(_localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning) || _localEnvironmentService.IsAllowedFeature(Features.CallarelProjects)) {
                        runInfo = new DataSyncRunInfo {
                            StageName = _localizer.Value.GetText("Lbl_Documents"),
                            Tasks = SyncDocuments(forceSyncSettings),
                            Order = 3
                        };
                        runInfos.Add(runInfo);
                        runInfo = new DataSyncRunInfo {
                            StageName = _localizer.Value.GetText("Lbl_CalendarEvents"), Tasks = SyncUserDataAsync(), Order = 5
                        };
                        runInfos.Add(runInfo);
                    }
                    // counter is the 1-based position of the stage in the sorted run, not its
                    // Order value. taskCount is the number of stages added above.
                    var counter = 1;
                    var taskCount = runInfos.Count;
                    // ToList takes a snapshot of the sorted stages before any of them runs.
                    foreach(var syncTask in runInfos.OrderBy(x => x.Order).ToList()) {
                        _eventAggregator.GetEvent<DataSyncCounterChanged>().Publish(new DataSyncProgressInfo {
                            CurrentStageName = syncTask.StageName, CurrentStageProgress = counter,
                            MaxStageProgress = taskCount
                        });
                        // The copy fixes this stage's position for the subscription lambda. If the
                        // lambda captured counter itself, a progress event arriving after
                        // counter++ would report the next stage's number.
                        var currentCounter = counter;
                        SubscriptionToken token = null;
                        // Only stages whose IsIndeterminate is false forward the thread manager's
                        // item counts, with a[0] as current and a[1] as maximum progress within
                        // the stage.
                        if(!syncTask.IsIndeterminate)
                            token = _eventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Subscribe(a => {
                                var info = new DataSyncProgressInfo {
                                    CurrentStageName = syncTask.StageName, CurrentStageProgress = currentCounter,
                                    MaxStageProgress = taskCount, CurrentProgress = a[0], MaxProgress = a[1]
                                };
                                _eventAggregator.GetEvent<DataSyncCounterChanged>().Publish(info);
                            });
                        // Stages run one after another. If a stage throws, the stages after it are
                        // skipped and control goes to the catch block.
                        // The token is removed whether Run succeeds or throws.
                        try {
                            await _threadManager.Value.Run(syncTask.Tasks);
                        } finally {
                            if(token != null)
                                _eventAggregator.GetEvent<ThreadManagerCounterChangedEvent>().Unsubscribe(token);
                        }
                        counter++;
                    }
                } catch(Exception e) {
                    // Classification and logging happen first; the flag set next stops
                    // DataFullySyncedEvent from being published.
                    PublishDataSyncFailedEvent(e);
                    _hasSyncFailed = true;
                } finally {
                    // IsSynchronizing is cleared on this thread before the queued events run, so a
                    // DataSyncEndedEvent handler that starts a new sync is not turned away by the
                    // first guard.
                    IsSynchronizing = false;
                    // _hasSyncFailed is read when this callback runs on the main thread, not when
                    // it is queued. A value written in between, for example by CancelSyncAsync,
                    // decides whether DataFullySyncedEvent is sent with the current time.
                    MainThread.BeginInvokeOnMainThread(() => {
                        if(!_hasSyncFailed)
                            _eventAggregator.GetEvent<DataFullySyncedEvent>().Publish(DateTimeOffset.Now);
                        _eventAggregator.GetEvent<DataSyncEndedEvent>().Publish();
                    });
                }
            }
        }
        /// <summary>
        /// Asks the thread manager to cancel the running work and marks the run as failed. Does
        /// nothing when no sync is running or when a cancel is already being awaited;
        /// _isHandlingNetworkOutage guards against re-entry around the awaited Cancel.
        /// </summary>
        public async Task CancelSyncAsync() {
            if(_isHandlingNetworkOutage) 
                return;
            if(IsSynchronizing) {
                _isHandlingNetworkOutage = true;
                await _threadManager.Value.Cancel();
                // Set after Cancel returns. If the main-thread callback of SyncAllAsync has not
                // run yet, this suppresses DataFullySyncedEvent for the cancelled run.
                _hasSyncFailed = true;
                _isHandlingNetworkOutage = false;
            }
        }
        /// <summary>
        /// Maps an exception to a SyncFailedReason, logs it with high priority and publishes it.
        /// The type tests run in a fixed order and the first match wins; an exception no test
        /// matches stays UnknownError. The MobileServiceInvalidOperationException test comes before
        /// the InvalidOperationException test, so the later test only sees other types. Bad Request
        /// is matched as a substring of the message, while the unauthorized-device message must
        /// match exactly.
        /// </summary>
        private void PublishDataSyncFailedEvent(Exception e) {
            var reason = SyncFailedReason.UnknownError;
            // IsAppOnSleep is checked before the exception type. A failure during suspension is
            // therefore AppSuspended even when it is a network error, and an AggregateException is
            // then logged without being unwrapped.
            if(IsAppOnSleep) 
                reason = SyncFailedReason.AppSuspended;
            else if (e is HttpRequestException)
                reason = SyncFailedReason.NetworkError;
            else if (e is MobileServiceInvalidOperationException)
                reason = e.Message.Contains("Bad Request") ? SyncFailedReason.BadRequest : SyncFailedReason.UnknownError;
            else if (e is InvalidOperationException)
                reason = e.Message == "Could not synchronize data because device is unauthorized"
                    ? SyncFailedReason.UnauthorizedDevice
                    : SyncFailedReason.UnknownError;
            else if (e is SocketException)
                reason = SyncFailedReason.NetworkError;
            else if (e is IOException)
                reason = SyncFailedReason.NetworkError;
            else if (e is SQLiteException)
                reason = SyncFailedReason.SQLiteError;
            else if (e is TimeoutException)
                reason = SyncFailedReason.NetworkError;
            else if (e is MobileServicePushFailedException)
                reason = SyncFailedReason.PushFailed;
            else if(e is AggregateException aggEx) {
                // For an AggregateException, the direct InnerExceptions are searched in priority
                // order, not by position. Example: inner exceptions [SQLiteException,
                // SocketException] give NetworkError, because the SocketException test comes
                // before the SQLiteException test. A nested AggregateException matches no test and
                // leaves UnknownError.
                if(aggEx.InnerExceptions.Any(x => x is HttpRequestException))
                    reason = SyncFailedReason.NetworkError;
                else if(aggEx.InnerExceptions.FirstOrDefault(x => x is MobileServiceInvalidOperationException) is MobileServiceInvalidOperationException invalidOperationEx)
                    reason = invalidOperationEx.Message.Contains("Bad Request") ? SyncFailedReason.BadRequest : SyncFailedReason.UnknownError;
                else if(aggEx.InnerExceptions.FirstOrDefault(x => x is InvalidOperationException) is InvalidOperationException unauthorizedEx) {
                    // Only the first InvalidOperationException among the inner exceptions is
                    // examined, just as only the first MobileServiceInvalidOperationException is
                    // examined in the branch before.
                    reason = unauthorizedEx.Message == "Could not synchronize data because device is unauthorized"
                                     ? SyncFailedReason.UnauthorizedDevice
                                     : SyncFailedReason.UnknownError;
                } else if(aggEx.InnerExceptions.Any(x => x is SocketException))
                    reason = SyncFailedReason.NetworkError;
                else if(aggEx.InnerExceptions.Any(x => x is IOException))
                    reason = SyncFailedReason.NetworkError;
                else if(aggEx.InnerExceptions.Any(x => x is SQLiteException)) 
                    reason = SyncFailedReason.SQLiteError;
                else if(aggEx.InnerExceptions.Any(x => x is TimeoutException))
                    reason = SyncFailedReason.NetworkError;
                else if(aggEx.InnerExceptions.Any(x => x is MobileServicePushFailedException))
                    reason = SyncFailedReason.PushFailed;
                // The logged exception becomes the first inner exception, which need not be the
                // one that set the reason. With no inner exceptions the aggregate itself is
                // logged.
                e = aggEx.InnerExceptions.FirstOrDefault() ?? e; 
            }
            _logger.Value.Log(AnalyticsName.Sync, $"SyncAllAsync failed, reason: {reason}", e, LogPriority.High);
            // Logging stays on the current thread; only the publish is marshalled to the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() => {
                _eventAggregator.GetEvent<DataSyncFailedEvent>().Publish(reason);
            });
        }
        /// <summary>
        /// Wipes all local data in this order: synced master and main tables, local attachments of
        /// the four attachment services, then local-only tables and SyncLog. It then publishes
        /// DataFullySyncedEvent and DataSyncEndedEvent on the calling thread. There is no catch, so
        /// a failing step stops every later step and neither event is sent.
        /// </summary>
        public async Task CleanLocalDataAsync() {
            await _ClearMasterDataAsync();
            await _ClearMainDataAsync();
            await _attachmentService.Value.DeleteLocalAttachmentsAsync();
            await _activityAttachmentService.Value.DeleteLocalAttachmentsAsync();
            await _serviceRequestAttachmentService.Value.DeleteLocalAttachmentsAsync();
            await _systemAttachmentService.Value.DeleteLocalAttachmentsAsync();
            await _ClearLocalTablesAsync();
            // The null payload takes the place of the sync time that SyncAllAsync sends after a
            // successful run.
            _eventAggregator.GetEvent<DataFullySyncedEvent>().Publish(null);
            _eventAggregator.GetEvent<DataSyncEndedEvent>().Publish();
        }
        /// <summary>
        /// Purges the master and main tables and empties SyncLog, but leaves attachments and the
        /// other local-only tables in place. An exception skips the remaining steps and is logged
        /// under AnalyticsName.Upgrade and swallowed, so the caller cannot tell a partial clean
        /// from a full one.
        /// </summary>
        public async Task CleanDataBeforeUpgradeSync() { 
            try {
                await _ClearMasterDataAsync();
                await _ClearMainDataAsync(); 
                await _dataContext.Value.SyncLog.DeleteAllAsync();
            } catch (Exception e) {
                _logger.Value.Log(AnalyticsName.Upgrade, "Clean old data failed", e, LogPriority.High);
            }
        }
        /// <summary>
        /// Returns the master-data stage as delegates; nothing is synced while the list is built.
        /// Ten configuration tables are always included. Planning adds seven, Planning or Projects
        /// adds OperationType, and Time adds VacationType. Example: Planning and Time enabled gives
        /// 10 + 7 + 1 + 1 = 19 delegates.
        /// </summary>
        private List<Func<Task>> _SyncMasterDataAsync(bool forceSyncSettings = false) {
            using(_logger.Value.LogTimedAnalytic("SyncMasterData")) {
                // Each lambda reads _dataContext.Value when it runs, not when it is created, and
                // captures forceSyncSettings as passed to this method.
                var tables = new List<Func<Task>> {
                    () => _dataContext.Value.IsdmConfigurationContact.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationCurrency.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationTimePauseReason.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationQuantityUnit.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationFileCategory.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationStatus.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationStatusValue.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationCostType.SyncAsync(forceSyncSettings),
                    () => _dataContext.Value.IsdmConfigurationBillingType.SyncAsync(forceSyncSettings),                    
                    () => _dataContext.Value.IsdmConfigurationEmployeeResource.SyncAsync(forceSyncSettings),
                };
                // Feature flags are read once, when SyncAllAsync builds its stages, so a feature
                // change during the run does not alter this stage.
                if (_localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning)) {
                    tables.AddRange(new List<Func<Task>> {
                        () => _dataContext.Value.IsdmConfigurationMaterial.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfigurationMaterialAllocation.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfigurationServiceCode.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfigurationSystem.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfigurationSystemContact.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfigurationActivityCategory.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfigurationActivityTemplate.SyncAsync(forceSyncSettings),
                    });
                }
                if (_localEnvironmentService.IsAllowedFeature(Features.CallarelProjects) || _localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning)) {
                    tables.AddRange(new List<Func<Task>> {
                        () => _dataContext.Value.IsdmConfigurationOperationType.SyncAsync(forceSyncSettings)
                    });
                }
                if(_localEnvironmentService.IsAllowedFeature(Features.CallarelTime)) {
                    tables.AddRange(new List<Func<Task>> {
                       () => _dataContext.Value.IsdmConfigurationVacationType.SyncAsync(forceSyncSettings)           
                    });
                }
                        
                return tables;
            }
        }
        /// <summary>
        /// Follows the master-data pattern, but the list starts empty. With none of Planning,
        /// Projects or Time enabled, the stage has zero delegates yet still counts as a stage in
        /// the progress. Planning alone gives 13 + 6 = 19 delegates and Projects alone gives 3 + 6
        /// = 9; Time adds 4.
        /// </summary>
        private List<Func<Task>> _SyncMainDataAsync(bool forceSyncSettings = false) {
            using(_logger.Value.LogTimedAnalytic("SyncMainData")) {
                var tables = new List<Func<Task>>();
                if (_localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning)) {
                    tables.AddRange(new List<Func<Task>> {
                        () => _dataContext.Value.IsdmConfirmationServiceOrder.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfirmationServiceOrderItem.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfirmationServiceResourceAllocation.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IndmConfirmationChecklistItem.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IndmConfirmationChecklistPickList.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IndmConfirmationServiceCodeItem.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IndmConfirmationMaterial.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmServiceRequestHeader.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmServiceRequest.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmServiceRequestItem.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmServiceRequestAttachment.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmActivity.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmActivityHeader.SyncAsync(forceSyncSettings),
                    });
                }
                if (_localEnvironmentService.IsAllowedFeature(Features.CallarelProjects)) {
                    tables.AddRange(new List<Func<Task>> {
                         () => _dataContext.Value.IsdmConfirmationProjectOrder.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfirmationProjectOrderItem.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmConfirmationProjectResourceAllocation.SyncAsync(forceSyncSettings),
                    });
                }
                if(_localEnvironmentService.IsAllowedFeature(Features.CallarelProjects) || _localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning)) {
                    // One entry in this group calls _SyncMyTaskDataView, which purges the view
                    // before pulling it, instead of calling a table's SyncAsync directly.
                    tables.AddRange(new List<Func<Task>> {
                        () => _dataContext.Value.IsdmConfirmationHeader.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IndmConfirmationCost.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IndmConfirmationObject.SyncAsync(forceSyncSettings),                  
                        () => _SyncMyTaskDataView(forceSyncSettings),
                        () => _dataContext.Value.CoworkerDataView.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.CoworkerAttachmentDataView.SyncAsync(forceSyncSettings),    
                    });
                }
                if(_localEnvironmentService.IsAllowedFeature(Features.CallarelTime)) {
                    tables.AddRange(new List<Func<Task>> {
                        () => _dataContext.Value.IsdmTime.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmTimeHeader.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmVacationRequest.SyncAsync(forceSyncSettings),
                        () => _dataContext.Value.IsdmVacationRequestHeader.SyncAsync(forceSyncSettings)
                    });
                }
                return tables;
            }
        }
        /// <summary>
        /// When the view may sync, it is purged and then pulled again with forceSyncSettings true,
        /// so it never keeps rows the server has dropped. The busy flag is published around the
        /// work. False is published even if purge or sync throws.
        /// </summary>
        private async Task _SyncMyTaskDataView(bool forceSyncSettings) {
            // forceSyncSettings only feeds CanSyncAsync here. When CanSyncAsync returns false, no
            // busy event is published and the view keeps its current rows.
            if(await _dataContext.Value.MyTaskDataView.CanSyncAsync(forceSyncSettings)) {
                _eventAggregator.GetEvent<MyTaskDataViewIsSynchronizing>().Publish(true);
                try {
                    await _dataContext.Value.MyTaskDataView.PurgeAsync(true);
                    await _dataContext.Value.MyTaskDataView.SyncAsync(true);
                } finally {
                    _eventAggregator.GetEvent<MyTaskDataViewIsSynchronizing>().Publish(false);
                }
            }
        }
        /// <summary>
        /// Holds one delegate for the system attachment service. SyncAllAsync adds this stage, with
        /// Order 3, only when Planning or Projects is enabled.
        /// </summary>
        private List<Func<Task>> SyncDocuments(bool forceSyncSettings) {
            var tables = new List<Func<Task>>();
            using(_logger.Value.LogTimedAnalytic("SyncDataDocuments")) {
                tables.Add(() => _systemAttachmentService.Value.SyncAttachmentsAsync(forceSyncSettings));
            }
            return tables;
        }
        /// <summary>
        /// General attachments are always synced; activity and service request attachments are
        /// added only with Planning. These are the three services that IsAnyAttachmentSynchronizing
        /// watches.
        /// </summary>
        private List<Func<Task>> SyncAttachments(bool forceSyncSettings) {
            var tables = new List<Func<Task>>();
            using(_logger.Value.LogTimedAnalytic("SyncDataAttachments")) {
                tables.Add(() => _attachmentService.Value.SyncAttachmentsAsync(forceSyncSettings));
                if (_localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning)) {
                    tables.AddRange(new List<Func<Task>> {
                        () => _activityAttachmentService.Value.SyncAttachmentsAsync(forceSyncSettings),
                        () => _serviceRequestAttachmentService.Value.SyncAttachmentsAsync(forceSyncSettings),
                    });
                }
            }
            return tables;
        }
        /// <summary>
        /// Takes no forceSyncSettings, so calendar events sync whenever this stage runs. The
        /// feature check for this stage is in SyncAllAsync.
        /// </summary>
        private List<Func<Task>> SyncUserDataAsync() {
            return new List<Func<Task>> {
                () => _calendarService.Value.SyncCalendarEventsAsync(),
            };
        } 
        /// <summary>
        /// Purges every master table whatever features are enabled, including
        /// IndmConfigurationAttachment, which the sync lists do not contain. Each PurgeAsync(true)
        /// is called while the argument list is evaluated, before Run receives the tasks. The sync
        /// stages instead pass delegates that are invoked later.
        /// </summary>
        private async Task _ClearMasterDataAsync() {
            await _threadManager.Value.Run(
                _dataContext.Value.IsdmConfigurationContact.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationMaterial.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationMaterialAllocation.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationQuantityUnit.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationStatus.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationStatusValue.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationCurrency.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationOperationType.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationFileCategory.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationSystemContact.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationServiceCode.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationSystem.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationEmployeeResource.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationTimePauseReason.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationVacationType.PurgeAsync(true),
                _dataContext.Value.IndmConfigurationAttachment.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationActivityCategory.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationActivityTemplate.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationCostType.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationBillingType.PurgeAsync(true)); 
        }
        /// <summary>
        /// Purges every main table the same way, including tables absent from the main sync list,
        /// such as IndmSignature, IndmAttachment and IsdmActivityAttachment.
        /// </summary>
        private async Task _ClearMainDataAsync() {
            await _threadManager.Value.Run(_dataContext.Value.IsdmConfirmationHeader.PurgeAsync(true),
                _dataContext.Value.IndmConfirmationCost.PurgeAsync(true),
                _dataContext.Value.IndmConfirmationObject.PurgeAsync(true),
                _dataContext.Value.IsdmConfirmationProjectOrder.PurgeAsync(true),
                _dataContext.Value.IsdmConfirmationProjectOrderItem.PurgeAsync(true),
                _dataContext.Value.IsdmConfirmationProjectResourceAllocation.PurgeAsync(true),
                _dataContext.Value.IsdmConfirmationServiceOrder.PurgeAsync(true),
                _dataContext.Value.IsdmConfirmationServiceOrderItem.PurgeAsync(true),
                _dataContext.Value.IsdmConfirmationServiceResourceAllocation.PurgeAsync(true),
                _dataContext.Value.IsdmConfigurationSystem.PurgeAsync(true),
                _dataContext.Value.IndmConfirmationMaterial.PurgeAsync(true),
                _dataContext.Value.IndmConfirmationChecklistItem.PurgeAsync(true),
                _dataContext.Value.IndmConfirmationChecklistPickList.PurgeAsync(true),
                _dataContext.Value.IndmConfirmationServiceCodeItem.PurgeAsync(true),
                _dataContext.Value.IndmSignature.PurgeAsync(true),
                _dataContext.Value.IndmAttachment.PurgeAsync(true),
                _dataContext.Value.IsdmServiceRequestHeader.PurgeAsync(true),
                _dataContext.Value.IsdmServiceRequest.PurgeAsync(true),
                _dataContext.Value.IsdmServiceRequestItem.PurgeAsync(true),
                _dataContext.Value.IsdmServiceRequestAttachment.PurgeAsync(true),
                _dataContext.Value.MyTaskDataView.PurgeAsync(true),
                _dataContext.Value.CoworkerDataView.PurgeAsync(true),
                _dataContext.Value.CoworkerAttachmentDataView.PurgeAsync(true),
                _dataContext.Value.IsdmTime.PurgeAsync(true),
                _dataContext.Value.IsdmTimeHeader.PurgeAsync(true),
                _dataContext.Value.IsdmVacationRequest.PurgeAsync(true),
                _dataContext.Value.IsdmVacationRequestHeader.PurgeAsync(true),
                _dataContext.Value.IsdmActivity.PurgeAsync(true),
                _dataContext.Value.IsdmActivityHeader.PurgeAsync(true),
                _dataContext.Value.IsdmActivityAttachment.PurgeAsync(true)
                );
        }
        /// <summary>
        /// Deletes local-only tables and SyncLog one at a time in the order written. A failure
        /// leaves the tables after it untouched.
        /// </summary>
        private async Task _ClearLocalTablesAsync() {
            await _dataContext.Value.LocalAttachment.DeleteAllAsync();
            await _dataContext.Value.LocalDocument.DeleteAllAsync();
            await _dataContext.Value.LocalSignature.DeleteAllAsync();
            await _dataContext.Value.LocalSignatureImage.DeleteAllAsync();
            await _dataContext.Value.LocalServiceRequest.DeleteAllAsync();
            await _dataContext.Value.LocalServiceRequestItem.DeleteAllAsync();
            await _dataContext.Value.SyncLog.DeleteAllAsync();
        }
        /// <summary>
        /// Collects table info for 49 tables, awaiting one table at a time in a fixed order.
        /// Feature flags are not checked, so tables of disabled features appear too. The calendar
        /// service is not queried.
        /// </summary>
        public async Task<List<SyncTableInfo>> GetSyncTableInfosAsync() {
            var infos = new List<SyncTableInfo>();
            infos.Add(await _dataContext.Value.IsdmConfigurationContact.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationCurrency.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationEmployeeResource.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationFileCategory.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationMaterial.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationMaterialAllocation.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationOperationType.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationQuantityUnit.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationStatus.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationStatusValue.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationSystem.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationSystemContact.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationServiceCode.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationTimePauseReason.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationVacationType.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationActivityCategory.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationActivityTemplate.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationCostType.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfigurationBillingType.GetTableInfoAsync());         
            infos.Add(await _dataContext.Value.IsdmConfirmationHeader.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfirmationCost.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfirmationObject.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfirmationProjectOrder.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfirmationProjectOrderItem.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfirmationProjectResourceAllocation.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfirmationServiceOrder.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfirmationServiceOrderItem.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmConfirmationServiceResourceAllocation.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfirmationMaterial.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfirmationChecklistItem.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfirmationChecklistPickList.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfirmationServiceCodeItem.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmConfigurationAttachment.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmAttachment.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IndmSignature.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmTime.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmTimeHeader.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmVacationRequest.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmVacationRequestHeader.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmServiceRequestHeader.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmServiceRequest.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmServiceRequestItem.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmServiceRequestAttachment.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.MyTaskDataView.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.CoworkerDataView.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.CoworkerAttachmentDataView.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmActivity.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmActivityHeader.GetTableInfoAsync());
            infos.Add(await _dataContext.Value.IsdmActivityAttachment.GetTableInfoAsync());
            return infos;
        }
        /// <summary>
        /// The full list is built before the loop. The loop returns true at the first table with
        /// any queued operation, and false when no table has one.
        /// </summary>
        public async Task<bool> HasAnyPendingOperationAsync() {
            foreach(var table in await GetSyncTableInfosAsync()) {
                if(table.Operations.Any())
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Resolved lazily on first .Value. The sync lambdas, the clear methods and the table-info
        /// queries all go through it.
        /// </summary>
        private readonly Lazy<IAppDataContext> _dataContext;
        private readonly IEventAggregator _eventAggregator;
        private readonly Lazy<IAnalyticLogger> _logger;
        private readonly Lazy<IThreadManagerService> _threadManager;
        private readonly Lazy<ILocalizer> _localizer;
        private readonly ILocalEnvironmentService _localEnvironmentService;
        private readonly Lazy<IAttachmentService> _attachmentService;
        private readonly Lazy<IServiceRequestAttachmentService> _serviceRequestAttachmentService;
        private readonly Lazy<IActivityAttachmentService> _activityAttachmentService;
        private readonly Lazy<ISystemAttachmentService> _systemAttachmentService;
        /// <summary>
        /// Read only by SyncAllAsync, for the SyncTablesByConnection check.
        /// </summary>
        private readonly Lazy<IApplicationSettings> _syncSettings;
        private readonly Lazy<ICalendarService> _calendarService;
        /// <summary>
        /// Re-entry guard for CancelSyncAsync, true only while a cancel is being awaited.
        /// </summary>
        bool _isHandlingNetworkOutage = false;
        /// <summary>
        /// Reset by SyncAllAsync after its guards and set by its catch block and by
        /// CancelSyncAsync. The queued main-thread callback reads it to decide whether to publish
        /// DataFullySyncedEvent.
        /// </summary>
        private bool _hasSyncFailed;
    }
}
