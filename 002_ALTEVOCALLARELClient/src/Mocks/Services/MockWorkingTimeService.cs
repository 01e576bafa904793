/*
 * Keeps working-time records for task allocations in an in-memory list and serves them through
 * IWorkingTimeService. The constructor fills the list with sample records for allocations ra1 to
 * ra4. Reads take records from the list, reload their expenses from the expense service and set
 * their timezone and display fields. Because the objects returned are the stored instances, those
 * fields change on the stored records too. Saves and deletes change the list in place and, when
 * asked, publish WorkingTimeChangedEvent with the allocation id. IsValid chains field checks, the
 * single-running-record rule and the overlap test, and CopyWorkingTimes runs every copy through
 * IsValid before saving it.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using WELDAVIK.DataModel.Enums.Confirmation;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockWorkingTimeService : IWorkingTimeService
    {
        /// <summary>
        /// Generated once per process, so every instance seeds its arrival sample record with this
        /// same Id, and callers can look that record up without knowing the other random Ids.
        /// </summary>
        public static readonly string ArrivalTimeId = Guid.NewGuid().ToString();

        private readonly IEventAggregator _eventAggregator;
        private readonly IExpenseService _expenseService;
        /// <summary>
        /// The only store for records; every read, save, delete and validation works on this list,
        /// and the objects in it are the ones handed to callers.
        /// </summary>
        private List<WorkingTime> _records;
        /// <summary>
        /// Two settings references are kept: the overlap, active-record and gap settings are read
        /// from _settings, while the timezone flag is read from _workingTimeSettings.
        /// </summary>
        private readonly IWorkingTimeSettings _settings;
        private readonly IWorkingTimeSettings _workingTimeSettings;
        private ILocalizer Localizer { get; }

        /// <summary>
        /// Localizer is stored without a null check; IsValid's error paths and CopyWorkingTimes
        /// call it, so they need a non-null localizer.
        /// </summary>
        public MockWorkingTimeService(IEventAggregator eventAggregator, IWorkingTimeSettings settings, IWorkingTimeSettings workingTimeSettings, IExpenseService expenseService, ILocalizer localizer)
        {
            this._eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            this._expenseService = expenseService ?? throw new ArgumentNullException(nameof(expenseService));
            this._settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this._workingTimeSettings = workingTimeSettings ?? throw new ArgumentNullException(nameof(workingTimeSettings));
            this.Localizer = localizer;

            // The sample data must exist before any method runs, because every lookup reads
            // _records.
            _GetTestData();
        }

        /// <summary>
        /// The new record is running, with a Start and no End, and its Id is null. It is not added
        /// to _records; a later SaveWorkingTimeAsync sees the empty Id, assigns a GUID and stores
        /// it.
        /// </summary>
        public WorkingTime CreateWorkingTime(IMyTask myTask)
        {
            return new WorkingTime
            {
                ResourceAllocationId = myTask.Id,
                ObjectType = IndmConfirmationObjectType.Actual,
                KindOfWork = IndmKindOfWork.Worktime,
                Start = DateTimeOffset.Now.Floor(DateTimeResolution.Minute),
                End = null
            };
        }

        /// <summary>
        /// Returns the stored instance itself, after refreshing its expenses and timezone fields in
        /// place; an unknown id returns null without calling the expense service.
        /// </summary>
        public async Task<WorkingTime> GetWorkingTimeAsync(string id, TimeZoneInfo myTaskTimeZone = null)
        {
            var result = this._records.FirstOrDefault(t => t.Id == id);
            if (result != null)
            {
                var expenses = await _expenseService.GetExpensesAsync(result);

                result.Expenses.Clear();
                result.Expenses.AddRange(expenses);

                TimeZoneInfo taskTimezone = myTaskTimeZone ?? TimeZoneInfo.Local;

                // The InTimezone values use the zone's offset for the current moment, not for the
                // record's own instant, so a record on the other side of a daylight-saving change
                // still gets today's offset.
                result.StartInTimezone = result.Start?.ToOffset(taskTimezone.GetUtcOffset(DateTime.Now));
                result.EndInTimezone = result.End?.ToOffset(taskTimezone.GetUtcOffset(DateTime.Now));

                // Without timezone support, display values use the zone's offset at each record's
                // own start or end; with it, they are the raw stored values.
                if (!_workingTimeSettings.IsTimezoneSupportEnabled)
                {
                    result.DisplayStart = result.Start?.ToOffset(taskTimezone.GetUtcOffset(result.Start.Value));
                    result.DisplayEnd = result.End?.ToOffset(taskTimezone.GetUtcOffset(result.End.Value));
                }
                else
                {
                    result.DisplayStart = result.Start;
                    result.DisplayEnd = result.End;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns every record of the allocation, whatever its object type, sorted by kind of work
        /// and then by start.
        /// </summary>
        public async Task<List<WorkingTime>> GetWorkingTimesAsync(string resourceAllocationId, TimeZoneInfo myTaskTimeZone = null)
        {
            var data = _records.Where(t => t.ResourceAllocationId == resourceAllocationId).Select(x => x).ToList();

            return await _GetWorkingTimesOrdered(data);
        }

        /// <summary>
        /// Unlike the string overload, this filters by object type and also copies the task's
        /// IsEditable onto each returned record, which changes the stored records as well.
        /// </summary>
        public async Task<List<WorkingTime>> GetWorkingTimesAsync(IMyTask myTask, IndmConfirmationObjectType workingTimeType)
        {
            var wt = _records.Where(t => t.ResourceAllocationId == myTask.Id && t.ObjectType == workingTimeType).ToList();

            var ordered = await _GetWorkingTimesOrdered(wt);

            foreach (var wts in ordered)
            {
                wts.IsEditable = myTask.IsEditable;
            }
            return ordered;
        }

        /// <summary>
        /// When the record has a Start, that Start is returned after Floor at minute resolution.
        /// Without one, the result is the latest End among the allocation's finished actual records
        /// plus the configured gap, or now when there are none.
        /// </summary>
        public async Task<DateTimeOffset> GetOptimalStartAsync(WorkingTime workingTime)
        {
            if (workingTime.Start.IsNullOrEmpty())
            {
                var start = DateTimeOffset.Now;
                // The ordering helper also reloads expenses and timezone fields on these stored
                // records as a side effect.
                var workingTimes = await _GetWorkingTimesOrdered(_records.Where(t => t.ResourceAllocationId == workingTime.ResourceAllocationId && t.ObjectType == IndmConfirmationObjectType.Actual && t.End != null).ToList());

                if (workingTimes.Any())
                {
                    // For example, finished records ending at 10:30 and 11:00 with a 5-minute gap
                    // give 11:05.
                    start = workingTimes.Select(x => x.End.Value).Max().AddMinutes(_settings.MinutesBetweenTimeLogRecords);
                }

                return start.Floor(DateTimeResolution.Minute);
            }
            else
            {
                return workingTime.Start.Value.Floor(DateTimeResolution.Minute);
            }
        }

        /// <summary>
        /// An existing End is returned unchanged. Without one, the end is derived only when
        /// ScheduledTime is set, and in that case startTime must be non-null because its Value is
        /// read.
        /// </summary>
        public DateTimeOffset? GetOptimalEnd(WorkingTime workingTime, DateTime startDate, TimeSpan? startTime)
        {
            if (workingTime.End.IsNullOrEmpty())
            {
                if (workingTime.ScheduledTime.HasValue)
                {
                    var maxEnd = startDate.EndOfDay();
                    // The end is start date plus start time plus scheduled time, capped at
                    // EndOfDay. For example, start 22:00 with 3 hours scheduled would pass
                    // midnight, so maxEnd is returned instead.
                    var optimalEnd = startDate.Add(startTime.Value).Add(workingTime.ScheduledTime.Value);

                    return (DateTimeOffset?)(optimalEnd > maxEnd ? maxEnd : optimalEnd);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return workingTime.End;
            }
        }

        /// <summary>
        /// Seeds twelve records: ra1 has five from yesterday mixing arrival, work and departure,
        /// with one scheduled-only entry. ra2 has three scheduled entries without Start, ra3 has
        /// two finished days three and two days back, and ra4 has today's finished step and a
        /// running step.
        /// </summary>
        void _GetTestData()
        {
            int howLongToWaitForCar = 25;
            int howLongHeTalkingWithDepartmentManager = 10;
            int howMuchKilometersHeNeedToRideToOtherHall = 60;
            int howMuchKilometersHeNeedToRideToServiceHall = 2;
            int howMuchKilometersHeNeedToRideFromTheServiceHallToHome = 65;

            WorkingTime serviceman1_1 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Installation Cutter",
                Start = DateTime.Today.AddDays(-1).AddHours(8).AddMinutes(30),
                End = DateTime.Today.AddDays(-1).AddHours(10).AddMinutes(30),
                Note = "Note for installation cutter",
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra1",
                PauseTime = null
            };

            // Has a ScheduledTime but no Start or End, so GetOptimalStartAsync and GetOptimalEnd
            // derive its times.
            WorkingTime serviceman1_2 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Check switches",
                ScheduledTime = TimeSpan.FromMinutes(180),
                Note = "Note for check switches",
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra1",
                IsFixed = true,
                PauseTime = howLongToWaitForCar

            };

            WorkingTime serviceman1_3 = new WorkingTime
            {
                Id = ArrivalTimeId,
                Name = "Arival to fabric",
                Start = DateTime.Today.AddDays(-1).AddHours(7).AddMinutes(30),
                End = DateTime.Today.AddDays(-1).AddHours(8).AddMinutes(30),
                Note = "It was very very very very very long trip",
                KindOfWork = IndmKindOfWork.Arrival,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra1",
                PauseTime = howLongHeTalkingWithDepartmentManager,
                DistanceTraveled = howMuchKilometersHeNeedToRideToOtherHall,
            };

            WorkingTime serviceman1_4 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Transfer to next fabric hall",
                Start = DateTime.Today.AddDays(-1).AddHours(10).AddMinutes(30),
                End = DateTime.Today.AddDays(-1).AddHours(11),
                Note = "It was short trip",
                KindOfWork = IndmKindOfWork.Arrival,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra1",
                PauseTime = null,
                DistanceTraveled = howMuchKilometersHeNeedToRideToServiceHall
            };

            WorkingTime serviceman1_5 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Finally go home",
                Start = DateTime.Today.AddDays(-1).AddHours(15).AddMinutes(30),
                End = DateTime.Today.AddDays(-1).AddHours(16).AddMinutes(35),
                Note = "Serviceman goes home",
                KindOfWork = IndmKindOfWork.Departure,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra1",
                PauseTime = 0m,
                DistanceTraveled = howMuchKilometersHeNeedToRideFromTheServiceHallToHome
            };

            // Assigning a new list here drops anything stored before, so the method only seeds a
            // fresh instance.
            _records = new List<WorkingTime>();

            _records.Add(serviceman1_1);
            _records.Add(serviceman1_2);
            _records.Add(serviceman1_3);
            _records.Add(serviceman1_4);
            _records.Add(serviceman1_5);

            // The variable is reused for later records. The objects added before stay in the list,
            // because Add stored a reference to them and not the variable.
            serviceman1_5 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Remove cover",
                Note = "Remove 6 hidden screws",
                ScheduledTime = TimeSpan.FromMinutes(20),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra2"
            };

            _records.Add(serviceman1_5);

            serviceman1_5 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Check the engine",
                Note = "Do a complete check up, all parts.",
                ScheduledTime = TimeSpan.FromHours(2),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra2"
            };

            _records.Add(serviceman1_5);


            serviceman1_5 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Put the cover back",
                Note = "Ensure it is tied perfectly",
                ScheduledTime = TimeSpan.FromMinutes(40),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra2"
            };

            _records.Add(serviceman1_5);

            var serviceman2_1 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Remove transmission",
                Note = "Warning CAN BE HOT!!!",
                Start = DateTime.Today.AddDays(-3).AddHours(8).AddMinutes(30),
                End = DateTime.Today.AddDays(-3).AddHours(16).AddMinutes(30),
                PauseTime = howMuchKilometersHeNeedToRideToOtherHall,
                ScheduledTime = TimeSpan.FromHours(7),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra3",

            };
            serviceman1_5 = serviceman2_1;
            _records.Add(serviceman1_5);

            var serviceman2_2 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Install new transmission",
                Note = "Do basic check-up after installation",
                Start = DateTime.Today.AddDays(-2).AddHours(8).AddMinutes(30),
                End = DateTime.Today.AddDays(-2).AddHours(16).AddMinutes(30),
                PauseTime = howMuchKilometersHeNeedToRideToOtherHall,
                ScheduledTime = TimeSpan.FromHours(7),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra3",
            };
            serviceman1_5 = serviceman2_2;
            _records.Add(serviceman1_5);


            var serviceman3_1 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Remove cover",
                Note = "Must be removed by both hands",
                Start = DateTime.Today.AddHours(8).AddMinutes(30),
                End = DateTime.Today.AddHours(9).AddMinutes(30),
                ScheduledTime = TimeSpan.FromHours(1),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra4",


            };
            serviceman1_5 = serviceman3_1;
            _records.Add(serviceman1_5);

            // Start without End makes this the running record of ra4. IsOverlapping therefore
            // treats any other timed ra4 record as overlapping.
            var serviceman3_2 = new WorkingTime
            {
                Id = Guid.NewGuid().ToString(),
                Name = "Do the check-up",
                Note = "Fully...",
                Start = DateTime.Today.AddHours(9).AddMinutes(30),
                ScheduledTime = TimeSpan.FromHours(4),
                KindOfWork = IndmKindOfWork.Worktime,
                ObjectType = IndmConfirmationObjectType.Actual,
                ResourceAllocationId = "ra4",

            };
            serviceman1_5 = serviceman3_2;
            _records.Add(serviceman1_5);
        }

        /// <summary>
        /// Mutates each item, reloading expenses and setting its timezone and display fields,
        /// before sorting. OrderBy is stable, so records with equal kind order and start keep their
        /// input order, and null starts sort before any value.
        /// </summary>
        private async Task<List<WorkingTime>> _GetWorkingTimesOrdered(ICollection<WorkingTime> items, TimeZoneInfo myTaskTimeZone = null)
        {
            foreach (var workingTime in items)
            {
                List<Expense> expenses = await _expenseService.GetExpensesAsync(workingTime);

                workingTime.Expenses.Clear();
                workingTime.Expenses.AddRange(expenses);

                TimeZoneInfo taskTimezone = myTaskTimeZone ?? TimeZoneInfo.Local;

                workingTime.StartInTimezone = workingTime.Start?.ToOffset(taskTimezone.GetUtcOffset(DateTime.Now));
                workingTime.EndInTimezone = workingTime.End?.ToOffset(taskTimezone.GetUtcOffset(DateTime.Now));

                if (!_workingTimeSettings.IsTimezoneSupportEnabled)
                {
                    workingTime.DisplayStart = workingTime.Start?.ToOffset(taskTimezone.GetUtcOffset(workingTime.Start.Value));
                    workingTime.DisplayEnd = workingTime.End?.ToOffset(taskTimezone.GetUtcOffset(workingTime.End.Value));
                }
                else
                {
                    workingTime.DisplayStart = workingTime.Start;
                    workingTime.DisplayEnd = workingTime.End;
                };
            }

            // GetKindOfWorkOrder sets the primary order, so within one allocation the kinds are
            // grouped, and start time orders the records within each group.
            return items.ToList().OrderBy(x => x.KindOfWork.GetKindOfWorkOrder()).ThenBy(x => x.Start).ToList();
        }

        /// <summary>
        /// A null record returns without touching expenses or publishing. Expenses are deleted
        /// before the record leaves the list.
        /// </summary>
        public async Task DeleteWorkingTimeAsync(WorkingTime workingTime, bool isNotifyWorkingTimeChanged = true)
        {
            if (workingTime == null)
            {
                return;
            }

            await _expenseService.DeleteExpensesAsync(workingTime);

            // If no entry matches, the list is unchanged, but the event below still publishes when
            // requested.
            this._records.Remove(workingTime);

            if (isNotifyWorkingTimeChanged)
            {
                this._eventAggregator.GetEvent<WorkingTimeChangedEvent>().Publish(workingTime.ResourceAllocationId);
            }
        }

        /// <summary>
        /// Returns Ok whatever the expense service did, as long as the call completes without
        /// throwing.
        /// </summary>
        public async Task<FluentResults.Result> DeleteExpensesFor(WorkingTime workingTime)
        {
            await _expenseService.DeleteExpensesAsync(workingTime);

            return FluentResults.Result.Ok();
        }

        /// <summary>
        /// Builds a detached copy. Its Id is cleared so that SaveWorkingTimeAsync stores it as a
        /// new record, and its times are moved onto copyDate through WithDate.
        /// </summary>
        private WorkingTime _CopyWorkingTime(WorkingTime workingTime, DateTimeOffset copyDate, string resourceAllocationId)
        {
            var result = new WorkingTime();
            workingTime.CopyPropertiesTo(result);

            result.Id = null;
            if (!result.Start.IsNullOrEmpty())
            {
                result.Start = result.Start.Value.WithDate(copyDate);
            }
            if (!result.End.IsNullOrEmpty())
            {
                result.End = result.End.Value.WithDate(copyDate);
            }
            // An empty target keeps the source's allocation, so copying within the same allocation
            // only moves the dates.
            if (!resourceAllocationId.IsNullOrEmpty())
            {
                result.ResourceAllocationId = resourceAllocationId;
            }

            return result;
        }

        /// <summary>
        /// Produces one copy for each target allocation, each day from CopyStartDate to CopyEndDate
        /// inclusive, and each source record. For example, 2 targets, 3 days and 2 sources give up
        /// to 12 copies. Failures are gathered as errors and do not stop the loop.
        /// </summary>
        public async Task<Tuple<FluentResults.Result, List<WorkingTime>>> CopyWorkingTimes(List<WorkingTime> source, CopyWorkingTimeParams copyParams)
        {
            var copies = new List<WorkingTime>();

            var copyResult = FluentResults.Result.Ok();

            foreach (var resourceId in copyParams.TargetResourceAllocationIds)
            {
                DateTime copyDate = copyParams.CopyStartDate.Date;

                // A do-while runs the first day even when CopyEndDate is before CopyStartDate, so
                // at least one day is always copied per target.
                do
                {
                    foreach (var sourceWorkingTime in source)
                    {
                        var copyOfWorkingTime = _CopyWorkingTime(sourceWorkingTime, copyDate, resourceId);
                        // Validation reads _records, which already holds copies saved earlier in
                        // this loop, so two source records that collide on the same target day let
                        // only the first one through.
                        var valid = await IsValid(copyOfWorkingTime);
                        var startTime = sourceWorkingTime.Start.HasValue ? sourceWorkingTime.Start.Value.ToString(DateTimeStringFormats.GeneralDateShortTime, Localizer.CurrentCulture) : string.Empty;

                        if (valid.IsFailed)
                        {
                            copyResult.WithError(Localizer.GetText("Err_CopyWorkingTime", startTime,
                                                                            copyDate.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture),
                                                                            valid.Errors.FirstOrDefault().Message));
                            continue;
                        }

                        // No event is published for each copy; callers that want listeners updated
                        // must react to the returned list themselves.
                        var saveResult = await SaveWorkingTimeAsync(copyOfWorkingTime, false);

                        if (saveResult.IsSuccess)
                        {
                            copies.Add(saveResult.Value);
                        }
                        else
                        {
                            copyResult = copyResult.WithError(new FluentResults.Error(Localizer.GetText("Err_CopyWorkingTimeSave", copyDate.ToString(DateTimeStringFormats.ShortDate, Localizer.CurrentCulture))).CausedBy(saveResult.Errors)).Log(AnalyticsName.DataSave, LogLevel.Information);
                        }
                    }

                    copyDate = copyDate.AddDays(1);
                }
                while (copyDate.Date <= copyParams.CopyEndDate.Date);
            }

            // The summary is added only when something was copied: it is an error line when any
            // copy failed and a success otherwise. No copies means the result holds just the
            // gathered errors, or nothing.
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

            return new Tuple<FluentResults.Result, List<WorkingTime>>(copyResult, copies);
        }

        /// <summary>
        /// Returns the caller's instance, not the stored one, and always reports Ok, including when
        /// an Id is given but no stored record matches and so nothing is saved.
        /// </summary>
        public async Task<FluentResults.Result<WorkingTime>> SaveWorkingTimeAsync(WorkingTime workingTime, bool isNotifyWorkingTimeChanged, TimeZoneInfo myTaskTimeZone = null)
        {
            // A new record is stored by reference, so later changes to the caller's object also
            // change the stored data.
            if (string.IsNullOrEmpty(workingTime.Id))
            {
                workingTime.Id = Guid.NewGuid().ToString();
                _records.Add(workingTime);
            }
            else
            {
                var item = _records.FirstOrDefault(x => x.Id == workingTime.Id);

                if (item != null)
                {
                    // An existing record is updated by copying properties onto the stored
                    // instance, so references other code holds to it stay valid.
                    workingTime.CopyPropertiesTo(item);
                }
            }

            if (isNotifyWorkingTimeChanged)
            {
                _eventAggregator.GetEvent<WorkingTimeChangedEvent>().Publish(workingTime.ResourceAllocationId);
            }

            return FluentResults.Result.Ok(workingTime);
        }

        /// <summary>
        /// The decision rests solely on the task's IsEditable; the same holds for adding and
        /// editing below.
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

        /// <summary>
        /// Returns false when, with multiple active records disabled, another actual record of the
        /// same allocation has status Started. A null record passes.
        /// </summary>
        private async Task<bool> _CheckActiveTimes(WorkingTime workingTime)
        {
            if (_settings.IsMultipleActiveTimeRecordEnabled)
            {
                return true;
            }

            bool result = true;

            if (workingTime != null)
            {
                // Reusing the task overload also reloads expenses on the allocation's stored
                // records and sets their IsEditable from this bare MyTask.
                var myTask = new MyTask { Id = workingTime.ResourceAllocationId };
                var records = (await GetWorkingTimesAsync(myTask, IndmConfirmationObjectType.Actual)).Where(x => x.Id != workingTime?.Id && x.Status == WorkingTimeStatus.Started).ToList();

                if (records.Any(x => x.Status == WorkingTimeStatus.Started))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the record against its own Start and End.
        /// </summary>
        public async Task<bool> IsOverlapping(WorkingTime workingTime)
        {
            return await IsOverlapping(workingTime, workingTime.Start, workingTime.End);
        }

        /// <summary>
        /// Returns false when overlaps are allowed, the record is null or it has neither Start nor
        /// End. The guard reads the record's own times, not the start and end passed in.
        /// </summary>
        public async Task<bool> IsOverlapping(WorkingTime workingTime, DateTimeOffset? start, DateTimeOffset? end)
        {
            if (_settings.IsOverlappedTimeRecordEnabled || workingTime == null || (workingTime.Start == null && workingTime.End == null))
            {
                return false;
            }

            var records = _records.Where(t => t.ResourceAllocationId == workingTime.ResourceAllocationId && t.ObjectType == IndmConfirmationObjectType.Actual).ToList();

            if (records.IsNullOrEmpty())
            {
                return false;
            }

            // Any other running record, one with a start but no end, counts as an overlap for the
            // whole allocation.
            if (records.Any(t => t.Start != null && t.End == null && t.Id != workingTime.Id))
            {
                return true;
            }

            // Comparisons with a record whose Start or End is null are lifted and yield false, so
            // records without both times never match here.
            foreach (var rec in records)
            {
                if (workingTime.Id == rec.Id)
                {
                    continue;
                }

                // Touching intervals do not overlap: with an existing record from 8:30 to 10:30, a
                // start at 10:30 fails start < End, while 10:00 to 11:00 matches.
                if (start != null && start >= rec.Start && start < rec.End)
                {
                    return true;
                }
                if (end != null && end > rec.Start && end <= rec.End)
                {
                    return true;
                }
                // Catches a candidate that encloses an existing record, for example 8:00 to 11:00
                // around 8:30 to 10:30, which neither end-point test sees.
                if (start != null && end != null && start < rec.End && end > rec.Start)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses strict comparisons on both sides, so a start or end equal to a finished record's
        /// boundary is not a conflict. Any other Started record makes the check fail outright.
        /// </summary>
        private async Task<bool> _CheckOverlappingTimes(WorkingTime workingTime)
        {
            if (_settings.IsOverlappedTimeRecordEnabled)
            {
                return true;
            }

            bool result = true;

            if (workingTime != null)
            {
                var myTask = new MyTask { Id = workingTime.ResourceAllocationId };
                var records = (await GetWorkingTimesAsync(myTask, IndmConfirmationObjectType.Actual)).Where(x => x.Id != workingTime?.Id && x.Status != WorkingTimeStatus.Scheduled).ToList();

                if (records.Any(x => x.Status == WorkingTimeStatus.Started))
                {
                    result = false;
                }
                else
                {
                    foreach (var rec in records.Where(x => x.Status == WorkingTimeStatus.Finished))
                    {
                        if (workingTime.Start != null && workingTime.Start > rec.Start && workingTime.Start < rec.End)
                        {
                            result = false;
                            break;
                        }
                        if (workingTime.End != null && workingTime.End > rec.Start && workingTime.End < rec.End)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure is returned alone, so a record with
        /// several problems reports only the earliest.
        /// </summary>
        public async Task<FluentResults.Result> IsValid(WorkingTime workingTime)
        {
            // Only arrival and departure records may carry expenses; any expense on another kind
            // fails.
            if (workingTime.KindOfWork != IndmKindOfWork.Arrival
                && workingTime.KindOfWork != IndmKindOfWork.Departure
                && workingTime.Expenses.Any())
            {
                return FluentResults.Result.Fail(new WorkingTimeTravelZeroExpensesError());
            }

            // A null Start or End makes this lifted comparison false, so running or scheduled
            // records pass this step.
            if (workingTime.End < workingTime.Start)
            {
                return FluentResults.Result.Fail(new FluentResults.Error(Localizer.GetText("Dlg_EndLowerThanStart")));
            }

            // Compares the date parts as each value holds them, so a record from 23:30 to 00:15
            // the next day fails.
            if (workingTime.Start != null && workingTime.End != null
                && workingTime.Start.Value.Date != workingTime.End.Value.Date)
            {
                return FluentResults.Result.Fail(new FluentResults.Error(Localizer.GetText("Dlg_DatesOfStartAndEndAreUnequal")));
            }

            if (workingTime.End != null
                && workingTime.TimeWorked != null
                && workingTime.TimeWorked < TimeSpan.Zero)
            {
                return FluentResults.Result.Fail(new FluentResults.Error(Localizer.GetText("Dlg_TimeWorkedCantBeNegative")));
            }

            // The running-record and overlap checks read other records of the allocation from
            // _records and come last.
            if (!await _CheckActiveTimes(workingTime))
            {
                return FluentResults.Result.Fail(new FluentResults.Error(Localizer.GetText("Dlg_OnlyOneActiveStepEnabled")));
            }

            if (await IsOverlapping(workingTime))
            {
                return FluentResults.Result.Fail(new FluentResults.Error(Localizer.GetText("Dlg_CannotEnterOverlappingTimeRecord")));
            }

            return FluentResults.Result.Ok();
        }

        /// <summary>
        /// Only waits about one second; nothing is synchronized, and forceSync has no effect.
        /// </summary>
        public async Task SynchronizeAsync(bool forceSync = false)
        {
            await Task.Delay(1000);
        }

        /// <summary>
        /// Moves a record one step: a Started record gets End set to now and a Scheduled one gets
        /// Start set to now, both passed through Floor at minute resolution. Finished or any other
        /// status returns false unchanged. Nothing is saved or published here.
        /// </summary>
        public bool ChangeWorkingTimeState(WorkingTime workingTime)
        {
            switch (workingTime.Status)
            {
                case WorkingTimeStatus.Started: workingTime.End = DateTimeOffset.Now.Floor(DateTimeResolution.Minute); break;
                case WorkingTimeStatus.Scheduled: workingTime.Start = DateTimeOffset.Now.Floor(DateTimeResolution.Minute); break;
                case WorkingTimeStatus.Finished: return false;
                default: return false;
            }

            return true;
        }
        /// <summary>
        /// Besides replacing the expense list, this sets TotalExpenseAmount, which the other read
        /// paths leave untouched.
        /// </summary>
        public async Task ReloadExpenses(WorkingTime workingTime)
        {
            var expenses = await _expenseService.GetExpensesAsync(workingTime);
            workingTime.Expenses.Clear();
            workingTime.Expenses.AddRange(expenses);
            // An empty expense list gives a total of zero.
            workingTime.TotalExpenseAmount = expenses.Sum(t => t.Price);
        }

        /// <summary>
        /// Returns true for every order item, whatever the id or isService flag.
        /// </summary>
        public Task<bool> GetIsBillableFlagFromOrderItem(string orderItemId, bool isService)
        {
            return Task.FromResult(true);
        }
    }
}
