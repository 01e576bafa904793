/*
 * Turns stored confirmation objects into WorkingTime entries for a task's resource allocation, and
 * writes edited entries back through the app data context. Reading loads the matching records and
 * the allocation's expenses, attaches each expense to its record, converts stored offsets into
 * display times and sorts the result. Saving builds or reloads the data entity from the entry,
 * inserts or updates it, and publishes WorkingTimeChangedEvent so listeners reload. Validation,
 * overlap checks and bulk copying all read the same allocation's actual records through these
 * helpers, so they see what the last save wrote. The settings object decides whether overlaps,
 * several running entries and per-entry time zones are allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Helpers;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.Events;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Confirmation;
using System.Collections.Generic;
using WELDAVIK.DataModel.Generic;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using Microsoft.Extensions.Logging;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <summary>
    /// Holds no cached entries of its own; every query goes to the data context, so results reflect
    /// the latest insert, update or delete.
    /// </summary>
    public class WorkingTimeService : IWorkingTimeService
    {
        private readonly IAppDataContext _dataContext;
        private readonly IAttachmentService _attachmentservice;
        private readonly IExpenseService _expenseService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAnalyticLogger _logger;
        private readonly IApplicationSettings _settings;
        /// <summary>
        /// Supplies the flags read throughout (overlaps, multiple active records, time zone
        /// support), the gap between records and the quantity unit used when saving.
        /// </summary>
        private readonly IWorkingTimeSettings _workingTimeSettings;
        private ILocalizer Localizer { get; }

        public WorkingTimeService(
            IAppDataContext dataContext,
            IAttachmentService attachmentservice,
            IExpenseService expenseService,
            IApplicationSettings settings,
            IWorkingTimeSettings workingTimeSettings,
            IEventAggregator eventAggregator,
            IAnalyticLogger logger,
            ILocalizer localizer)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _attachmentservice = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            _expenseService = expenseService ?? throw new ArgumentNullException(nameof(expenseService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _workingTimeSettings = workingTimeSettings ?? throw new ArgumentNullException(nameof(workingTimeSettings));
            Localizer = localizer;
        }

        #region [ Retrieval Methods ]

        /// <summary>
        /// The new entry has no Id, so a later SaveWorkingTimeAsync inserts it instead of updating.
        /// Its start is the current time cut to the minute, and it stays open because End is null.
        /// </summary>
        public WorkingTime CreateWorkingTime(IMyTask myTask)
        {
            var resultWorkingTime = new WorkingTime
            {
                ResourceAllocationId = myTask.Id,
                ObjectType = IndmConfirmationObjectType.Actual,
                KindOfWork = IndmKindOfWork.Worktime,
                Start = DateTimeOffset.Now.Floor(DateTimeResolution.Minute),
                End = null
            };

            return resultWorkingTime;
        }

        public async Task<WorkingTime> GetWorkingTimeAsync(string id, TimeZoneInfo myTaskTimeZone = null)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            // A record that no longer exists gives null rather than an error, the same as an empty
            // id.
            var item = await _dataContext.IndmConfirmationObject.GetAsync(id);

            if (item == null)
            {
                return null;
            }

            // Expenses are loaded for the record's whole actual allocation;
            // _GetWorkingTimesOrdered then keeps only those whose WorkingTimeId matches this
            // record.
            var expenses = await _expenseService.GetExpensesAsync(item.IndmActualResourceAllocationId);
            var result = _GetWorkingTimesOrdered(new List<IndmConfirmationObject> { item }, expenses, myTaskTimeZone)?.FirstOrDefault();

            return result;
        }

        public async Task<List<WorkingTime>> GetWorkingTimesAsync(string resourceAllocationId, TimeZoneInfo myTaskTimeZone = null)
        {
            if (string.IsNullOrEmpty(resourceAllocationId)) return null;

            // Unlike the Actual/Residual helper, this query matches the id against any of three
            // reference fields, so actual, residual and externally referenced records all come
            // back together.
            var items = await _dataContext.IndmConfirmationObject.GetAllAsync(t => (t.IndmActualResourceAllocationId == resourceAllocationId
                                                                                  || t.IndmResidualResourceAllocationId == resourceAllocationId
                                                                                  || t.IndmExternalWorkStepReferenceId == resourceAllocationId));
            var expenses = await _expenseService.GetExpensesAsync(resourceAllocationId);

            return _GetWorkingTimesOrdered(items, expenses, myTaskTimeZone);
        }

        public async Task<List<WorkingTime>> GetWorkingTimesAsync(IMyTask myTask, IndmConfirmationObjectType workingTimeType)
        {
            Ensure.NotNull(myTask);

            // Only records of the requested type are loaded. Each entry's IsEditable then follows
            // the task, since the stored record carries no such flag.
            var result = await _GetWorkingTimesAsync(myTask.Id, workingTimeType, myTask.TimeZone?.ZoneInfo);

            foreach (var wTime in result)
            {
                wTime.IsEditable = myTask.IsEditable;
            }

            return result;
        }

        public async Task<DateTimeOffset> GetOptimalStartAsync(WorkingTime workingTime)
        {
            // A start already set is only cut to the minute. Otherwise the start is placed after
            // the latest finished actual entry.
            if (workingTime.Start.IsNullOrEmpty())
            {
                var optimalStart = DateTimeOffset.Now;
                var workingTimes = (await _GetWorkingTimesAsync(workingTime?.ResourceAllocationId, IndmConfirmationObjectType.Actual)).Where(x => x.End.HasValue).ToList();

                if (workingTimes.Any())
                {
                    // Example: finished entries end at 09:40 and 11:15 and the gap setting is 5,
                    // so the start becomes 11:20. With no finished entries, the current time is
                    // used.
                    optimalStart = workingTimes.Select(x => x.End.Value).Max().AddMinutes(_workingTimeSettings.MinutesBetweenTimeLogRecords);
                }

                return optimalStart.Floor(DateTimeResolution.Minute);
            }
            else
            {
                return workingTime.Start.Value.Floor(DateTimeResolution.Minute);
            }
        }

        public DateTimeOffset? GetOptimalEnd(WorkingTime workingTime, DateTime startDate, TimeSpan? startTime)
        {
            if (workingTime.End.IsNullOrEmpty())
            {
                // An end already set is returned unchanged. Without a scheduled time there is
                // nothing to derive it from, so null is returned.
                if (workingTime.ScheduledTime.HasValue)
                {
                    var endDate = startDate.EndOfDay();
                    // startTime must have a value on this path, since the cast of a null TimeSpan?
                    // throws. Example: start 22:30 plus 3 h scheduled gives 01:30 on the next day,
                    // which is later than the start date's EndOfDay value, so the end is clamped
                    // to that value.
                    var calculatedEndDate = (startDate + (TimeSpan)startTime) + workingTime.ScheduledTime.Value;
                    calculatedEndDate = calculatedEndDate > endDate ? endDate : calculatedEndDate;

                    return calculatedEndDate;
                }

                return null;
            }

            return workingTime.End;
        }

        public async Task ReloadExpenses(WorkingTime workingTime)
        {
            // The list is cleared first, so stale expenses never remain. The total is always
            // recalculated; with no expenses it is null, as when the entry is loaded.
            workingTime.Expenses.Clear();

            var expenses = await _expenseService.GetExpensesAsync(workingTime);

            if (expenses.Any())
            {
                workingTime.Expenses.AddRange(expenses);
            }

            workingTime.TotalExpenseAmount = expenses.Any() ? expenses.Sum(t => t.Price) : null;
        }

        public async Task<bool> GetIsBillableFlagFromOrderItem(string orderItemId, bool isService)
        {
            // Service and project order items live in different tables, so isService chooses which
            // one to read.
            IndmConfirmationOrderItem orderItem;
            if (isService)
            {
                orderItem = await _dataContext.IsdmConfirmationServiceOrderItem.GetAsync(orderItemId);
            }
            else
            {
                orderItem = await _dataContext.IsdmConfirmationProjectOrderItem.GetAsync(orderItemId);
            }

            string billableId = "G";
            string notBillableId = "Z";

            // if the data is from ERP, meaning it's already hashed, we have to hash these too
            // so we can actually reach the comparison down below
            if ((orderItem?.IndmBillingTypeId).IsEncodedSha256())
            {
                billableId = CoreExtensions.GenerateHashId(billableId);
                notBillableId = CoreExtensions.GenerateHashId(notBillableId);
            }

            // Returns true when there is no order item, when its billing type is blank, or when
            // the type matches neither id. It returns false only for an exact match with one of
            // the two ids after upper-casing.
            return orderItem == null ||
                orderItem.IndmBillingTypeId.IsNullOrWhiteSpace() ||
                (orderItem.IndmBillingTypeId.ToUpper() != billableId && orderItem.IndmBillingTypeId.ToUpper() != notBillableId);
        }

        #endregion

        #region [ Save & Update Methods ]

        public async Task DeleteWorkingTimeAsync(WorkingTime workingTime, bool isNotifyWorkingTimeChanged = true)
        {
            // An entry that was never saved, or whose record is already gone, is silently ignored
            // and no event is published.
            if (workingTime == null || string.IsNullOrEmpty(workingTime.Id))
            {
                return;
            }

            var dbRecord = await _dataContext.IndmConfirmationObject.GetAsync(workingTime.Id);

            if (dbRecord == null)
            {
                return;
            }

            // Expenses are removed before the record itself, so no expense is left pointing at a
            // deleted working time.
            await _expenseService.DeleteExpensesAsync(workingTime);

            await _dataContext.IndmConfirmationObject.DeleteAsync(dbRecord);

            if (isNotifyWorkingTimeChanged)
            {
                // The event carries the allocation id so listeners can reload that task's list;
                // bulk callers can pass false to publish it themselves.
                _eventAggregator.GetEvent<WorkingTimeChangedEvent>().Publish(workingTime.ResourceAllocationId);
            }
        }

        public async Task<Result> DeleteExpensesFor(WorkingTime workingTime)
        {
            return await _expenseService.DeleteExpensesAsync(workingTime);
        }

        /// <summary>
        /// Builds an unsaved duplicate for CopyWorkingTimes. Clearing Id makes the later save
        /// insert a new record instead of overwriting the source.
        /// </summary>
        private WorkingTime _CopyWorkingTime(WorkingTime workingTime, DateTimeOffset? copyDate, string resourceAllocationId)
        {
            var copy = new WorkingTime();
            workingTime.CopyPropertiesTo(copy);

            copy.Id = null;

            // Only the date part is moved to copyDate through WithDate; the clock times of start
            // and end are kept. A null copyDate leaves both dates as they are.
            if (copyDate.HasValue)
            {
                if (!copy.Start.IsNullOrEmpty())
                {
                    copy.Start = copy.Start.Value.WithDate(copyDate.Value);
                }

                if (!copy.End.IsNullOrEmpty())
                {
                    copy.End = copy.End.Value.WithDate(copyDate.Value);
                }
            }

            // An empty target id keeps the source's allocation, so the copy stays on the same
            // task.
            if (!resourceAllocationId.IsNullOrEmpty())
            {
                copy.ResourceAllocationId = resourceAllocationId;
            }

            return copy;
        }

        // Multiple target WorkingTime copying
        public async Task<Tuple<Result, List<WorkingTime>>> CopyWorkingTimes(List<WorkingTime> source, CopyWorkingTimeParams copyParams)
        {
            var copies = new List<WorkingTime>();
            var copyResult = Result.Ok();

            // TransferOnly copies every source entry to every target allocation on the entry's own
            // DateOfWork. Otherwise every entry is repeated on each day of the chosen date range
            // for each target.
            if (copyParams.TransferOnly)
            {
                foreach (var target in copyParams.TargetResourceAllocationIds)
                {
                    string resourceId = target;
                    foreach (var workingTime in source)
                    {
                        var  sourceWorkingTime = workingTime;
                        var copyDate = sourceWorkingTime.DateOfWork;
                        var copyOfWorkingTime = _CopyWorkingTime(sourceWorkingTime, sourceWorkingTime.DateOfWork, resourceId);

                        // Each copy is validated on its own before saving, so overlap and
                        // active-entry checks also see copies already saved earlier in the same
                        // loop.
                        var canCopy = await _CanCopy(copyOfWorkingTime);

                        string from = sourceWorkingTime.Start.HasValue ? sourceWorkingTime.Start.Value.ToString(DateTimeStringFormats.GeneralDateShortTime, Localizer.CurrentCulture) : string.Empty;

                        if (canCopy.IsFailed)
                        {
                            string copyStr = copyDate.HasValue ? copyDate.Value.ToString(DateTimeStringFormats.GeneralDateShortTime, Localizer.CurrentCulture) : string.Empty;
                            // A failed check records one localized error with the source start,
                            // the target date and the first reason, and the loop goes on with the
                            // next entry.
                            copyResult.WithError(new Error(Localizer.GetText("Err_CopyWorkingTime", from, copyStr, canCopy.Errors.FirstOrDefault().Message)));
                        }
                        else
                        {
                            // Each successful save publishes its own change event, because true is
                            // passed for every copy.
                            var copyResult2 = await SaveWorkingTimeAsync(copyOfWorkingTime, true);
                            if (copyResult2.IsSuccess)
                            {
                                copies.Add(copyResult2.Value);
                            }
                            else
                            {
                                string copyStr = copyDate.HasValue ? copyDate.Value.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture) : string.Empty;
                                copyResult.WithError(new Error(Localizer.GetText("Err_CopyWorkingTimeSave", copyStr)).CausedBy(copyResult2.Errors)).Log(AnalyticsName.DataSave);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var target in copyParams.TargetResourceAllocationIds)
                {
                    string resourceId = target;
                    // copyDate starts at midnight of the start day. The do-while runs at least
                    // once, so a range whose end lies before its start still copies for the start
                    // day.
                    var copyDate = copyParams.CopyStartDate.Date;
                    do
                    {
                        foreach (var workingTime in source)
                        {
                            var sourceWorkingTime = workingTime;
                            var copyOfWorkingTime = _CopyWorkingTime(sourceWorkingTime, copyDate, resourceId);

                            var canCopy = await _CanCopy(copyOfWorkingTime);

                            string from = sourceWorkingTime.Start.HasValue ? sourceWorkingTime.Start.Value.ToString(DateTimeStringFormats.GeneralDateShortTime, Localizer.CurrentCulture) : string.Empty;

                            if (canCopy.IsFailed)
                            {
                                copyResult.WithError(new Error(Localizer.GetText("Err_CopyWorkingTime", from, copyDate.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture), canCopy.Errors.FirstOrDefault().Message)));
                            }
                            else
                            {
                                var copyResult2 = await SaveWorkingTimeAsync(copyOfWorkingTime, true);
                                if (copyResult2.IsSuccess)
                                {
                                    copies.Add(copyResult2.Value);
                                }
                                else
                                {
                                    copyResult.WithError(new Error(Localizer.GetText("Err_CopyWorkingTimeSave", copyDate.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture))).CausedBy(copyResult2.Errors)).Log(AnalyticsName.DataSave);
                                }
                            }
                        }

                        // Example: a range from Monday to Wednesday with two source entries and
                        // one target tries six copies, two per day.
                        copyDate = copyDate.AddDays(1);
                    }
                    while (copyDate.Date <= copyParams.CopyEndDate.Date);
                }
            }

            // When some copies failed, the count message is added as an error after a line break,
            // so it appears inside the error text instead of as a separate success. When all
            // copies succeeded, it becomes a success message.
            if (copies.Count > 0)
            {
                if (copyResult.Errors.Any())
                {
                    copyResult.WithError("\n" + Localizer.GetText("Dlg_CopiesCreated", copies.Count));
                }
                else
                {
                    copyResult.WithSuccess(Localizer.GetText("Dlg_CopiesCreated", copies.Count));
                }
            }

            return new Tuple<Result, List<WorkingTime>>(copyResult, copies);
        }

        public async Task<Result<WorkingTime>> SaveWorkingTimeAsync(WorkingTime workingTime, bool isNotifyWorkingTimeChanged = true, TimeZoneInfo myTaskTimeZone = null)
        {
            Ensure.NotNull(workingTime);

            try
            {
                // The entity is built first; a missing quantity unit ends the save here with that
                // error, before any insert or update.
                var dataModelResult = await _GetDataModelEntity(workingTime);

                if (dataModelResult.IsFailed) return Result.Fail(dataModelResult.Errors.FirstOrDefault());
                var dataModelEntity = dataModelResult.Value;

                // Distance only applies to arrival and departure, so for any other kind the
                // caller's entry has its distance cleared.
                if (workingTime.KindOfWork != IndmKindOfWork.Arrival
                    && workingTime.KindOfWork != IndmKindOfWork.Departure)
                {
                    workingTime.DistanceTraveled = null;
                }

                IndmConfirmationObject item;
                if (string.IsNullOrEmpty(workingTime.Id))
                {
                    // A new record gets a fresh GUID as its global id, and the generated Id is
                    // written back to the caller's entry so later saves update the same record.
                    dataModelEntity.GedmGlobalId = Guid.NewGuid().ToString();
                    item = await _dataContext.IndmConfirmationObject.InsertAsync(dataModelEntity);
                    workingTime.Id = item.Id;
                }
                else
                {
                    item = await _dataContext.IndmConfirmationObject.UpdateAsync(dataModelEntity);
                }

                if (isNotifyWorkingTimeChanged)
                {
                    _eventAggregator.GetEvent<WorkingTimeChangedEvent>().Publish(item.IndmActualResourceAllocationId);
                }

                // The result is rebuilt from the stored record, so the caller receives the same
                // offset conversion and expenses that a fresh load would give.
                var expenses = await _expenseService.GetExpensesAsync(workingTime);
                return Result.Ok(_GetWorkingTime(item, expenses, myTaskTimeZone));
            }
            catch (Exception ex)
            {
                return Result.Fail(new UpdateError(Localizer.GetText("Ent_WorkingTime"), workingTime?.Id).CausedBy(ex)).Log(AnalyticsName.DataSave);
            }
        }

        /// <summary>
        /// Deleting, adding and editing are all granted by the same task flag; the entry passed to
        /// CanEditWorkingTime is not consulted.
        /// </summary>
        public bool CanDeleteWorkingTimes(IMyTask myTask)
        {
            return myTask.IsEditable;
        }

        public bool CanAddWorkingTime(IMyTask myTask)
        {
            return myTask.IsEditable;
        }

        public bool CanEditWorkingTime(IMyTask myTask, WorkingTime workingTime)
        {
            return myTask.IsEditable;
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Scheduled entries are refused before validation runs; every other entry must pass the
        /// full IsValid chain.
        /// </summary>
        public async Task<Result> _CanCopy(WorkingTime workingTime)
        {
            if (workingTime.Status == WorkingTimeStatus.Scheduled)
            {
                return Result.Fail(new Error(Localizer.GetText("Err_CantCopyPlannedWorkingTimes")));
            }

            var result = await IsValid(workingTime);

            if (result.IsFailed)
            {
                return result;
            }

            return Result.Ok();
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure is returned: expenses on a
        /// non-travel kind, end before start, start and end on different dates, negative worked
        /// time, another running entry, then overlap. The cheap in-memory checks come before the
        /// two that query the database.
        /// </summary>
        public async Task<Result> IsValid(WorkingTime workingTime)
        {
            if (workingTime.KindOfWork != IndmKindOfWork.Arrival
                && workingTime.KindOfWork != IndmKindOfWork.Departure
                && workingTime.Expenses.Any())
            {
                return Result.Fail(new WorkingTimeTravelZeroExpensesError());
            }

            // When either side is null the lifted comparison is false, so an open entry passes
            // this check.
            if (workingTime.End < workingTime.Start)
            {
                return Result.Fail(new Error(Localizer.GetText("Dlg_EndLowerThanStart")));
            }

            // Validate same start and end dates
            if (workingTime.Start != null && workingTime.End != null)
            {
                // Each Date is the calendar date in that value's own offset, so an entry from
                // 23:00 to 01:00 fails here.
                if (workingTime.Start.Value.Date != workingTime.End.Value.Date)
                {
                    return Result.Fail(new Error(Localizer.GetText("Dlg_DatesOfStartAndEndAreUnequal")));
                }
            }

            if (workingTime.End != null)
            {
                // Worked time is only checked once the entry has an end.
                if (workingTime.TimeWorked is TimeSpan time && time < TimeSpan.Zero)
                {
                    return Result.Fail(new Error(Localizer.GetText("Dlg_TimeWorkedCantBeNegative")));
                }
            }

            if (!await _CheckActiveTimes(workingTime))
            {
                return Result.Fail(new Error(Localizer.GetText("Dlg_OnlyOneActiveStepEnabled")));
            }

            if (await IsOverlapping(workingTime))
            {
                return Result.Fail(new WorkingTimeOverlappingsError());
            }

            return Result.Ok();
        }

        private async Task<bool> _CheckActiveTimes(WorkingTime workingTime)
        {
            if (_workingTimeSettings.IsMultipleActiveTimeRecordEnabled)
            {
                return true;
            }

            // Only the current workingTime can be started
            bool result = true;

            // An entry with neither start nor end is not running and cannot conflict. Otherwise
            // the allocation's other actual entries are loaded and any one whose Status is Started
            // fails the check.
            if (workingTime != null && (workingTime.Start.HasValue || workingTime.End.HasValue))
            {
                // A task holding only the allocation id is enough to reuse the public loader,
                // which needs just Id and TimeZone.
                var myTask = new MyTask { Id = workingTime.ResourceAllocationId };
                var workingTimes = (await GetWorkingTimesAsync(myTask, IndmConfirmationObjectType.Actual)).Where(x => x.Id != workingTime?.Id && x.Status == WorkingTimeStatus.Started).ToList();
                if (workingTimes.Any(x => x.Status == WorkingTimeStatus.Started))
                {
                    result = false;
                }                
            }

            return result;
        }

        #region [ Overlapping checks ]

        /// <summary>
        /// Checks the entry's own start and end; the overload below lets a caller test other times
        /// for the same entry before applying them.
        /// </summary>
        public async Task<bool> IsOverlapping(WorkingTime workingTime) => await IsOverlapping(workingTime, workingTime.Start, workingTime.End);

        public async Task<bool> IsOverlapping(WorkingTime workingTime, DateTimeOffset? start, DateTimeOffset? end)
        {
            // When overlaps are allowed every entry passes, and an entry with neither start nor
            // end cannot overlap anything.
            if (_workingTimeSettings.IsOverlappedTimeRecordEnabled || workingTime == null) return false;
            if (workingTime.Start is null && workingTime.End is null) return false;

            // Raw records are compared instead of WorkingTime objects, so stored IndmStart and
            // IndmEnd are used without any time zone conversion.
            var resultWorkingTimes = await _GetConfirmaitionObjects(workingTime.ResourceAllocationId, IndmConfirmationObjectType.Actual);

            // If we don't have any actual working time records, we can't overlap any.
            if (resultWorkingTimes.IsNullOrEmpty()) return false;

            // Any other record that is started and not ended yet counts as overlapping.
            if (resultWorkingTimes.Any(t => t.IndmStart != null && t.IndmEnd == null && t.Id != workingTime.Id)) return true;

            /*
               * Recorded Times:
               *
               *          Start > --X|  (End == null)
               *
               * Checking Time:
               * 
               *        Start > ---- end (Existing workingtime)
               *              Start > ---- end (Existing workingtime)
               *                  Start > ---- end (Existing workingtime)
               */

            foreach (var confirmationObj in resultWorkingTimes)
            {
                // The entry's own record is skipped. A new entry has a null Id, so it is compared
                // against every record.
                if (workingTime.Id == confirmationObj.Id) continue;

                // Example with an existing record from 09:00 to 10:00: 09:30–11:00 overlaps by the
                // first test, 08:00–09:30 by the second, and 08:00–11:00 only by the third, which
                // catches one range containing the other. 10:00–11:00 passes, because entries that
                // only touch are allowed.
                if ((start != null && start >= confirmationObj.IndmStart && start < confirmationObj.IndmEnd)
                    || (end != null && end > confirmationObj.IndmStart && end <= confirmationObj.IndmEnd)
                    || (start != null && end != null && start < confirmationObj.IndmEnd && end > confirmationObj.IndmStart)) return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the same rules as IsOverlapping but on loaded WorkingTime objects, comparing
        /// only against entries whose Status is Finished. It returns true when there is no
        /// conflict, the opposite sense of IsOverlapping.
        /// </summary>
        private async Task<bool> _CheckOverlappingTimes(WorkingTime workingTime)
        {
            if (_workingTimeSettings.IsOverlappedTimeRecordEnabled)
            {
                return true;
            }

            bool result = true;

            if (workingTime != null)
            {
                if (!workingTime.Start.HasValue && !workingTime.End.HasValue)
                {
                    return true;
                }

                var myTask = new MyTask { Id = workingTime.ResourceAllocationId };
                // Scheduled entries are dropped here, so only started and finished entries can
                // block.
                var workingTimes = (await GetWorkingTimesAsync(myTask, IndmConfirmationObjectType.Actual)).Where(x => x.Id != workingTime?.Id && x.Status != WorkingTimeStatus.Scheduled).ToList();
                if (workingTimes.Any(x => x.Status == WorkingTimeStatus.Started))
                {
                    result = false;
                }

                if (result)
                {
                    foreach (var wTime in workingTimes.Where(x => x.Status == WorkingTimeStatus.Finished))
                    {
                        if (workingTime.Start.HasValue && workingTime.Start >= wTime.Start && workingTime.Start < wTime.End)
                        {
                            result = false;
                            break;
                        }

                        if (workingTime.End.HasValue && workingTime.End > wTime.Start && workingTime.End <= wTime.End)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        public async Task SynchronizeAsync(bool forceSync = false)
        {
            // forceSync is passed straight to the data context's SyncAsync for confirmation
            // objects.
            await _dataContext.IndmConfirmationObject.SyncAsync(forceSync);
        }

        /// <summary>
        /// A running entry is stopped and a scheduled one is started, both at the current minute. A
        /// finished entry is left alone and false is returned. Nothing is saved; the caller must
        /// call SaveWorkingTimeAsync afterwards.
        /// </summary>
        public bool ChangeWorkingTimeState(WorkingTime workingTime)
        {
            switch (workingTime.Status)
            {
                case WorkingTimeStatus.Started:
                    workingTime.End = DateTimeOffset.Now.Floor(DateTimeResolution.Minute);
                    break;
                case WorkingTimeStatus.Scheduled:
                    workingTime.Start = DateTimeOffset.Now.Floor(DateTimeResolution.Minute);
                    break;
                case WorkingTimeStatus.Finished:
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Loads one record type for an allocation and joins it with that allocation's expenses,
        /// through the same conversion as the public loaders.
        /// </summary>
        private async Task<List<WorkingTime>> _GetWorkingTimesAsync(string resourceAllocationId, IndmConfirmationObjectType workingTimeType, TimeZoneInfo myTaskTimeZone = null)
        {
            var dtoItems = await _GetConfirmaitionObjects(resourceAllocationId, workingTimeType);

            var expenses = await _expenseService.GetExpensesAsync(resourceAllocationId);
            var result = _GetWorkingTimesOrdered(dtoItems, expenses, myTaskTimeZone);

            return result;
        }

        private async Task<ICollection<IndmConfirmationObject>> _GetConfirmaitionObjects(
            string resourceAllocationId,
            IndmConfirmationObjectType workingTimeType)
        {
            // Returns null, not an empty list, for an empty id or for any type other than Actual
            // and Residual.
            if (string.IsNullOrEmpty(resourceAllocationId))
            {
                return null;
            }

            Expression<Func<IndmConfirmationObject, bool>> filterPredicate = null;

            if (workingTimeType == IndmConfirmationObjectType.Actual)
            {
                filterPredicate = t => t.IndmActualResourceAllocationId == resourceAllocationId;
            }

            if (workingTimeType == IndmConfirmationObjectType.Residual)
            {
                filterPredicate = t => t.IndmResidualResourceAllocationId == resourceAllocationId;
            }

            if (filterPredicate == null)
            {
                return null;
            }

            var items = await _dataContext.IndmConfirmationObject.GetAllAsync(filterPredicate);
            return items;
        }

        /// <summary>
        /// Each record gets only the expenses whose WorkingTimeId equals its Id; records without
        /// expenses get an empty list.
        /// </summary>
        private List<WorkingTime> _GetWorkingTimesOrdered(ICollection<IndmConfirmationObject> items, ICollection<Expense> expenses, TimeZoneInfo myTaskTimeZone)
        {
            var result = new List<WorkingTime>();
            foreach (var item in items)
            {
                var itemExpenses = expenses
                    .Where(t => t.WorkingTimeId == item.Id)
                    .Select(x => x).ToList();

                result.Add(_GetWorkingTime(item, itemExpenses, myTaskTimeZone));
            }

            // Entries are sorted by the order given by GetKindOfWorkOrder, then by start. An entry
            // with no start comes first within its kind, because the default comparer ranks a null
            // Nullable below any value.
            var orderedResult = result.OrderBy(x => x.KindOfWork.GetKindOfWorkOrder()).ThenBy(x => x.Start).ToList();

            return orderedResult;
        }


        private WorkingTime _GetWorkingTime(IndmConfirmationObject item, List<Expense> expenses, TimeZoneInfo myTaskTimeZone)
        {
            // A null record yields a null entry instead of throwing.
            if (item == null) return null;

            // Stored offsets are hours. Example: IndmStartUtcOffset 2 turns a stored instant into
            // the same instant shown at +02:00; without an offset the value is kept as stored.
            WorkingTime wTime = new WorkingTime
            {
                Id = item.Id,
                Name = item.GedmName,
                ObjectType = item.IndmObjectType,
                Start = item.IndmStart == null || item.IndmStartUtcOffset == null ? item.IndmStart : item.IndmStart.Value.ToOffset(TimeSpan.FromHours((double)item.IndmStartUtcOffset.Value)),
                End = item.IndmEnd == null || item.IndmEndUtcOffset == null ? item.IndmEnd : item.IndmEnd.Value.ToOffset(TimeSpan.FromHours((double)item.IndmEndUtcOffset.Value)),
                IsBillable = Convert.ToBoolean(item.IndmBillable),
                IsFixed = item.IndmFixed,
                Note = item.IndmNote,
                KindOfWork = item.IndmKindOfWork,
                Attachments = new List<IAttachment>(),
                ResourceAllocationId = item.IndmActualResourceAllocationId,
                PauseTime = _GetPauseTimeMinutes(item.IndmPauseTime),
                IsDriver = item.IndmIsDriver,
                DistanceTraveled = item.IndmDistanceTravelled,
                IndmExternalWorkStepReferenceId = item.IndmExternalWorkStepReferenceId
            };

            // Start & End In Selected timezone
            var timeZone = myTaskTimeZone ?? TimeZoneInfo.Local;
            // The offset is the zone's offset at the entry's own instant, so each side gets the
            // offset valid on its date.
            wTime.StartInTimezone = wTime.Start?.ToOffset(timeZone.GetUtcOffset(wTime.Start.Value));
            wTime.EndInTimezone = wTime.End?.ToOffset(timeZone.GetUtcOffset(wTime.End.Value));

            // Display times by enabled timezone support
            if (!_workingTimeSettings.IsTimezoneSupportEnabled)
            {
                wTime.DisplayStart = wTime.Start?.ToOffset(timeZone.GetUtcOffset(wTime.Start.Value));
                wTime.DisplayEnd = wTime.End?.ToOffset(timeZone.GetUtcOffset(wTime.End.Value));
            }
            else
            {
                wTime.DisplayStart = wTime.Start;
                wTime.DisplayEnd = wTime.End;
            }

            // Without expenses, Expenses keeps whatever the WorkingTime constructor set and
            // TotalExpenseAmount stays unset, matching the null total in ReloadExpenses.
            if (!expenses.IsNullOrEmpty())
            {
                wTime.Expenses = expenses;
                wTime.TotalExpenseAmount = expenses.Sum(t => t.Price);
            }

            if (wTime.KindOfWork == IndmKindOfWork.Worktime)
            {
                // IndmVolume is read as seconds, and only for work-time entries. Example: 5400
                // gives a ScheduledTime of 1 h 30 min. On save the same field is filled from
                // TimeWorked.
                double? seconds = (double?)item.IndmVolume;
                if (seconds != null)
                {
                    wTime.ScheduledTime = TimeSpan.FromSeconds((double)seconds);
                }
            }

            // For records of the enum's default type the planned time is the scheduled time; for
            // any other type it comes from IndmPlannedVolume in seconds, and 0 when that is null.
            wTime.PlannedTime = item.IndmObjectType == default(IndmConfirmationObjectType) ? wTime.ScheduledTime : TimeSpan.FromSeconds(item.IndmPlannedVolume ?? 0);

            return wTime;
        }

        private static decimal? _GetPauseTimeMinutes(string stringTimeSpan)
        {
            // Example: "01:30:00" gives 90 minutes. Text that does not parse, including null,
            // gives null.
            if (TimeSpan.TryParse(stringTimeSpan, out var timeSpan))
            {
                return (decimal)timeSpan.TotalMinutes;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the entity that SaveWorkingTimeAsync writes: a new one when the entry has no Id,
        /// otherwise the stored record, which is then overwritten field by field.
        /// </summary>
        private async Task<Result<IndmConfirmationObject>> _GetDataModelEntity(WorkingTime workingTime)
        {
            IndmConfirmationObject entity;
            if (string.IsNullOrEmpty(workingTime.Id))
            {
                entity = new IndmConfirmationObject();
            }
            else
            {
                entity = await _dataContext.IndmConfirmationObject.GetAsync(workingTime.Id);

                // A non-empty Id with no stored record is logged as a data inconsistency and
                // thrown; the caller's catch turns the exception into a failed result.
                if (entity == null)
                {
                    var message = $"Can't load IndmConfirmationObject Id = {workingTime.Id}";
                    _logger.Log(AnalyticsName.DataInconsistency, message, LogType.Event, ALTEVO.CALLAREL.Client.Logging.Abstractions.LogLevel.Error, LogPriority.High);
                    throw new InvalidOperationException(message);
                }
            }

            entity.IndmActualResourceAllocationId = workingTime.ResourceAllocationId;
            entity.IndmBillable = workingTime.IsBillable;
            entity.IndmFixed = workingTime.IsFixed;
            entity.IndmStart = workingTime.Start;
            // With time zone support off, the offset is taken from the device's local zone for the
            // value's clock time. With it on, the value's own offset is kept. Example: 08:00 at
            // +01:00 with support on stores 1.0.
            entity.IndmStartUtcOffset = !_workingTimeSettings.IsTimezoneSupportEnabled
                ? (workingTime.Start.HasValue ? TimeZoneInfo.Local.GetUtcOffset(workingTime.Start.Value.DateTime).TotalHours : (double?)null)
                : workingTime.Start?.Offset.TotalHours;
            entity.IndmEnd = workingTime.End;
            entity.IndmEndUtcOffset = !_workingTimeSettings.IsTimezoneSupportEnabled
                ? (workingTime.End.HasValue ? TimeZoneInfo.Local.GetUtcOffset(workingTime.End.Value.DateTime).TotalHours : (double?)null)
                : workingTime.End?.Offset.TotalHours;
            entity.IndmKindOfWork = workingTime.KindOfWork;
            entity.IndmNote = workingTime.Note;
            // Minutes go back to the TimeSpan string form that _GetPauseTimeMinutes reads: 90
            // becomes "01:30:00".
            entity.IndmPauseTime = workingTime.PauseTime.HasValue ? TimeSpan.FromMinutes(decimal.ToDouble(workingTime.PauseTime.Value)).ToString() : null;
            entity.IndmIsDriver = workingTime.IsDriver;
            entity.IndmDistanceTravelled = workingTime.DistanceTraveled;
            entity.IndmExternalWorkStepReferenceId = workingTime.IndmExternalWorkStepReferenceId;

            // Durations are stored as whole seconds; the fractions of a second are cut off by the
            // cast to long.
            entity.IndmVolume = workingTime.TimeWorked.HasValue ? (long)((TimeSpan)workingTime.TimeWorked).TotalSeconds : (long?)null;
            entity.IndmPlannedVolume = workingTime.PlannedTime.HasValue ? (long)((TimeSpan)workingTime.PlannedTime).TotalSeconds : (long?)null;

            // The unit lookup only runs when the entity has no unit yet, which is always the case
            // for new entities; an updated record keeps the unit it already has.
            if (string.IsNullOrEmpty(entity.IndmVolumeUnitId))
            {
                if (await _SetVolumeUnitSecondLocalReference(entity) == false)
                {
                    return Result.Fail(new Error(Localizer.GetText("Err_QuantityUnit0NotFound", _workingTimeSettings.WorkingTimeQuantityUnit)));
                }
            }

            // Saved records are always of type Actual, whatever type they were loaded as.
            entity.IndmObjectType = IndmConfirmationObjectType.Actual;
            entity.GedmName = workingTime.Name;

            return Result.Ok(entity);
        }

        /// <summary>
        /// Finds the configured quantity unit by its local id and stores that unit's Id on the
        /// entity. When no unit matches, the entity is left unchanged, the problem is logged, and
        /// false is returned.
        /// </summary>
        private async Task<bool> _SetVolumeUnitSecondLocalReference(IndmConfirmationObject r)
        {
            var quId = _workingTimeSettings.WorkingTimeQuantityUnit;
            var quantityUnit = await _dataContext.IsdmConfigurationQuantityUnit.GetAsync(x => x.GedmLocalId == quId);
            if (quantityUnit == null)
            {
                _logger.Log(AnalyticsName.DataInconsistency, $"Quantity Unit for '{quId}' not found in configuration");
                return false;
            }

            r.IndmVolumeUnitId = quantityUnit.Id;
            return true;
        }

        #endregion
    }
}
