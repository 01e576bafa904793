/*
 * Builds the data behind a service protocol report for one task. GetReportData copies the task's
 * header fields and fills in the contact, app-user and serviced-system details. It then decides
 * which resource allocations the report covers: the task's own allocations, or for a summary
 * protocol the order's allocations filtered by status and by the user's feature rights. From those
 * allocations it gathers working times, expenses, materials, check lists and attachments into a
 * MyTaskReport. Format strings, culture and time zone are stored in instance fields at the start
 * of each public call, and the private helpers read them afterwards, so the helpers only produce
 * correct text inside those calls.
 */
namespace ALTEVO.CALLAREL.Client.Services {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
    using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
    using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
    using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
    using ALTEVO.CALLAREL.Client.Interfaces.Settings;
    using ALTEVO.CALLAREL.Client.Logging;
    using ALTEVO.CALLAREL.Client.Logging.Abstractions;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Models.Checklist;
    using ALTEVO.CALLAREL.Client.Models.MyTasks;

    using WELDAVIK.DataModel.Enums.Confirmation;
    using WELDAVIK.DataModel.View;
    
    /// <summary>
    /// Implements IProtocolDataService. The format, culture and time zone fields are overwritten at
    /// the start of each public call and read by the helper steps that follow, so they describe the
    /// most recent call rather than being configuration.
    /// </summary>
    public class ProtocolDataService : IProtocolDataService
    {
        private readonly IWorkingTimeService _workingTimeService;
        private readonly IMaterialService _materialService;
        private readonly IMyTaskService _mytaskService;
        private readonly ILocalizer _localizer;
        private readonly IAttachmentService _attachmentService;
        private readonly ICheckListService _checkListService;
        private readonly IAnalyticLogger _logger;
        /// <summary>
        /// Handed to MediaInfo as the Lazy wrapper itself, not its Value. This service never reads
        /// Value; it is passed along only when an image attachment has no stored thumbnail and one
        /// must be generated.
        /// </summary>
        private readonly Lazy<IMediaTools> _mediaTools;
        private readonly IEmployeeService _employeeService;
        private readonly IExpenseService _expenseService;
        private readonly IProtocolSettings _protocolSettings;
        private readonly ILocalEnvironmentService _scopeService;
        private readonly IContactService _contactService;
        private readonly IServiceOrderItemService _orderItemService;
        /// <summary>
        /// Its IsTimezoneSupportEnabled flag decides whether working-time rows show
        /// StartInTimezone/EndInTimezone or DisplayStart/DisplayEnd.
        /// </summary>
        private readonly IWorkingTimeSettings _workingTimeSettings;

        /// <summary>
        /// Copied from protocol settings at the start of each public call. The task start and end
        /// and the signature DateTime field use this full date-time format.
        /// </summary>
        private string _dateTimeFormatString;
        /// <summary>
        /// Date-only format, used for working-time row dates, per-day group dates and signature
        /// dates.
        /// </summary>
        private string _dateFormatString;
        /// <summary>
        /// Time-only format, used for working-time start, end and original times, and for the
        /// signature Time field.
        /// </summary>
        private string _timeFormatString;
        
        /// <summary>
        /// Culture passed to every ToFormattedString and numeric ToString call, so digit grouping,
        /// decimal separators and month names follow the protocol language rather than the device
        /// language.
        /// </summary>
        private CultureInfo _protocolCulture;
        /// <summary>
        /// Zone used to shift the task's start and end before formatting. It is set only in
        /// GetReportData, from the task's zone or the device's local zone, and
        /// GetSignatureReportData does not use it.
        /// </summary>
        private TimeZoneInfo _timeZoneInfo;
        /// <summary>
        /// Supplies the feature check and the current user id that narrow a summary protocol to the
        /// user's own allocations.
        /// </summary>
        private readonly ILocalEnvironmentService _localEnvironmentService;

        /// <summary>
        /// Every dependency is required. The first group is checked with a coalescing throw of
        /// ArgumentNullException, and the last three go through the NotNull extension, whose
        /// returned value is stored.
        /// </summary>
        public ProtocolDataService(IWorkingTimeService workingTimeService, IMaterialService materialService,
            IMyTaskService myTaskService, ILocalizer localizer, IAnalyticLogger logger,
            Lazy<IMediaTools> mediaTools, IEmployeeService employeeService, IAttachmentService attachmentService,
            ICheckListService checkListService, ILocalEnvironmentService scopeService, IExpenseService expenseService,
            IContactService contactService,
            IProtocolSettings protocolSettings, IServiceOrderItemService orderItemService, ILocalEnvironmentService localEnvironmentService, IWorkingTimeSettings workingTimeSettings)
        {
            this._workingTimeService = workingTimeService ?? throw new ArgumentNullException(nameof(workingTimeService));
            this._materialService = materialService ?? throw new ArgumentNullException(nameof(materialService));
            this._mytaskService = myTaskService ?? throw new ArgumentNullException(nameof(myTaskService));
            this._localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            this._attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            this._checkListService = checkListService ?? throw new ArgumentNullException(nameof(checkListService));
            this._logger = logger ?? throw new ArgumentNullException(nameof(localizer));
            this._mediaTools = mediaTools ?? throw new ArgumentNullException(nameof(mediaTools));
            this._employeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
            this._expenseService = expenseService ?? throw new ArgumentNullException(nameof(expenseService));
            this._protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
            this._scopeService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
          
            this._contactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            this._orderItemService = orderItemService.NotNull(nameof(orderItemService));
            this._localEnvironmentService = localEnvironmentService.NotNull(nameof(localEnvironmentService));
            this._workingTimeSettings = workingTimeSettings.NotNull(nameof(workingTimeSettings));
        }

        /// <summary>
        /// Builds one report for myTask. protocolUsageType selects the check list items and
        /// attachments to include, and External narrows both to externally flagged items. With
        /// isSummaryProtocol false, only allocations whose Id equals myTask.Id are covered, and the
        /// two include flags have no effect. With it true, the allocation list is rebuilt from the
        /// whole order; if neither include flag is set, the list stays empty, so the report has no
        /// working times, expenses, materials, check lists or attachments.
        /// </summary>
        public async Task<MyTaskReport> GetReportData(IMyTask myTask,
            IndmAttachmentUsageType protocolUsageType, bool isSummaryProtocol = false, bool isIncludeFinished = false,
            bool isIncludeUnfinished = false)
        {
            // Checked before the timed scope opens, because the analytic property dictionary reads
            // myTask.Id.
            if (myTask == null)
            {
                throw new ArgumentNullException(nameof(myTask));
            }

            // Each helper below fills this object in place, and it is returned once the timed
            // scope has been disposed.
            MyTaskReport r = new MyTaskReport();

            // Times the whole preparation as one analytic entry tagged with the task id and usage
            // type. The returned object is disposed when the block ends, whether it completes or
            // throws.
            using (this._logger.LogTimedAnalytic("ProtocolDataPreparation", "Data preparation", new Dictionary<string, string>
            {
                { "MyTaskId", myTask.Id },
               { "UsageType", protocolUsageType.ToString() }
            }))
            {
                // These fields must be set before any helper runs, because the helpers format
                // through them and do not read the settings themselves.
                this._dateTimeFormatString = this._protocolSettings.ProtocolDateTimeFormatString;

                this._dateFormatString = this._protocolSettings.ProtocolDateFormatString;

                this._timeFormatString = this._protocolSettings.ProtocolTimeFormatString;

                this._protocolCulture = this._protocolSettings.ProtocolFormattingLanguage;

                // A task without a time zone falls back to the device's local zone for its start
                // and end and for the displayed zone name.
                this._timeZoneInfo = myTask.TimeZone?.ZoneInfo ?? TimeZoneInfo.Local;

                r.TaskName = myTask.Name;

                r.TaskReference = myTask.Reference;

                r.OrderItemReference = myTask.OrderItemReference;

                r.OrderItemSpecificSerialNo = myTask.OrderItem?.SpecificSerialNo;

                r.OrderName = myTask.OrderName;

                // Each instant is moved to the offset the zone has at that instant, so daylight
                // saving is applied per date. For example, 10:00 +00:00 in a zone that is at
                // +02:00 on that day becomes 12:00 +02:00 before formatting. When IsNullOrEmpty is
                // true, the field is an empty string.
                r.TaskStart = myTask.Start.IsNullOrEmpty() ? "" : 
                    myTask.Start.Value.ToOffset(this._timeZoneInfo.GetUtcOffset(myTask.Start.Value))
                    .ToFormattedString(this._dateTimeFormatString, this._protocolCulture);
                
                r.TaskEnd = myTask.End.IsNullOrEmpty() ? "" : 
                    myTask.End.Value.ToOffset(this._timeZoneInfo.GetUtcOffset(myTask.End.Value))
                    .ToFormattedString(this._dateTimeFormatString, this._protocolCulture);

                // The priority's description text serves as the localization key, so the report
                // shows the translated label, not the enum name.
                r.Priority = this._localizer.GetText(myTask.Priority.GetDescription());

                r.OperationType = myTask.OperationType.Name;

                r.TaskNote = myTask.Note?.Trim();

                r.IsService = myTask.IsService;

                // Fills the business contact; a locally missing contact triggers a synchronization
                // and a second lookup inside that helper.
                await this._SetContactDetail(myTask, r);

                // Errors in this step are logged and swallowed, so missing employee or contact
                // data leaves the app-user fields unset instead of aborting the report.
                await this._SetAppUserDetail(r);

                // Static and synchronous, because it only copies fields of myTask.System into the
                // report.
                _SetSystemDetail(myTask, r);

                // Uses the task zone's own display name when there is one; otherwise the fallback
                // zone's name, which matches the zone chosen for start and end.
                r.ProtocolTimeZone = myTask.TimeZone?.DisplayName ?? this._timeZoneInfo.DisplayName;

                // The task view list is fetched once here; filtering it by myTask.Id gives the
                // allocations of this task, which are all the report covers unless a summary
                // protocol replaces them below.
                List<MyTaskView> mytasks = await this._mytaskService.GetMyTaskView();

                List<MyTaskView> allResourceAllocations = mytasks.Where(x => x.Id == myTask.Id).ToList();
               
                List<WorkingTime> workingTimes = new List<WorkingTime>();
             
                if (isSummaryProtocol == true)
                {
                    // A summary protocol spans the allocations of the whole order. Users without
                    // the CallarelAssistants feature are then limited to allocations where they
                    // are the employee.
                    List<MyTaskView> mytasksInOrder =
                        (await this._mytaskService.GetMyTaskView()).Where(x => x.OrderId == myTask.OrderId).ToList();

                    // security check
                    if (this._localEnvironmentService.IsAllowedFeature(Features.CallarelAssistants) == false)
                    {
                        //simple employee
                        mytasksInOrder = mytasksInOrder.Where(x => x.EmployeeId == _localEnvironmentService.CurrentUser.Id).ToList();
                    }

                    // The per-task set from above is discarded, and only allocations that match
                    // the include flags are added back. An allocation whose status is none of
                    // Finished, Created or Started is never included.
                    allResourceAllocations.Clear();


                    if (isIncludeFinished == true)
                    {
                       allResourceAllocations.AddRange(mytasksInOrder.Where(x =>
                           x.Status == IndmConfirmationStatus.Finished));
                    }

                    // Created and Started both count as unfinished. The finished and unfinished
                    // sets are disjoint by status, so setting both flags adds no duplicates.
                    if (isIncludeUnfinished == true)
                    {
                        allResourceAllocations.AddRange(mytasksInOrder.Where(x =>
                            x.Status == IndmConfirmationStatus.Created || x.Status == IndmConfirmationStatus.Started));
                    }
                    
                    // OrderBy is stable, so allocations with the same order item reference keep
                    // the finished-before-unfinished order that the two AddRange calls produced.
                    allResourceAllocations = allResourceAllocations.OrderBy(x => x.OrderItemReference).ToList();
                }
                

                
                
                // Makes one service call per allocation and appends the results into a single list
                // shared across allocations.
                foreach (MyTaskView resourceAllocation in allResourceAllocations)
                {
                    // A new MyTask holding only the allocation id and the report task's time zone
                    // is built as the query key. Only entries whose ObjectType is Actual are kept
                    // from each result.
                    MyTask task = new MyTask { Id = resourceAllocation.Id, TimeZone = myTask.TimeZone};
                    //WorkingTime
                    List<WorkingTime> workingTimesForTask = (await this._workingTimeService.GetWorkingTimesAsync(task, IndmConfirmationObjectType.Actual)).Where(x=>x.ObjectType == IndmConfirmationObjectType.Actual).ToList();

                    workingTimes.AddRange(workingTimesForTask);
                }
                
                // Entries merged from several allocations are sorted by Start, so the rows and the
                // per-date groups follow chronological order.
                workingTimes = workingTimes.OrderBy(x => x.Start).ToList();
                
              

                
                
                // Loads the order items of the whole order; the next steps keep only those that a
                // covered allocation points to.
                List<IOrderItem> orderItems = await this._orderItemService.GetOrderItemsForOrderAsync(myTask.OrderId);
                
                
                
                // Distinct collapses allocations that share one order item into a single id.
                List<string> validOrderItemsIds = allResourceAllocations.Select(x => x.OrderItemId).Distinct().ToList();
                

                // Sorted by UserPositionName. The expense, material, check list and attachment
                // helpers walk order items in this order, so their output is grouped by position.
                // An allocation whose order item is not in this list is skipped by those helpers,
                // although its working times are still included.
                orderItems = orderItems.Where(x => validOrderItemsIds.Contains(x.Id)).OrderBy(x => x.UserPositionName).ToList();

                // Only a summary protocol lists the covered order items themselves in the report.
                if (isSummaryProtocol == true)
                {
                    
                    this._SetOrderItems(r, orderItems);
                }

                // Employees
                List<IEmployee> employees = await this._employeeService.GetEmployees();

                // Must run before the sorted grouping step, which reads the r.WorkingTimes rows
                // added here; the employee list is used to resolve each row's employee name.
                this._SetWorkingTimes(r, workingTimes, allResourceAllocations, employees, orderItems);

                // Works on the raw entries rather than the formatted rows, grouping by the date of
                // StartInTimezone whatever the timezone-support setting.
                this._SetWorkingTimesGroupedByDate(r, workingTimes);

                // Regroups the formatted rows by their Date text.
                this._SetWorkingTimesGroupedByDateAndSorted(r);

                //Expenses
                await _SetExpenses(myTask, r, allResourceAllocations, orderItems);
                
                // Material
                await this._SetMaterial(myTask, r, allResourceAllocations, orderItems);

                // Set check lists
                IndmUsageType checkListUsageType;
                
                // Maps each attachment usage type to the matching check list usage type. Any other
                // value throws after working times, expenses and materials have already been
                // written into r, and the exception leaves the method.
                switch (protocolUsageType)
                {
                    case IndmAttachmentUsageType.External:
                        checkListUsageType = IndmUsageType.External;
                        break;
                    case IndmAttachmentUsageType.Internal:
                        checkListUsageType = IndmUsageType.Internal;
                        break;
                    case IndmAttachmentUsageType.Personal:
                        checkListUsageType = IndmUsageType.Personal;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(protocolUsageType), protocolUsageType, null);
                }

                // Check lists must be filled before attachments, because _SetAttachments looks up
                // r.CheckListItems to copy the check list header and sort sequence onto photos.
                await this._SetCheckLists(myTask, r, checkListUsageType, allResourceAllocations, orderItems);

               
                
                // Attachment
                await this._SetAttachments(myTask, r, protocolUsageType, allResourceAllocations, orderItems);

                
            }

            // Returned after the using block has disposed the timing scope.
            return r;
        }

        /// <summary>
        /// Groups rows by their formatted Date string, so two rows share a group exactly when their
        /// dates format identically. GroupBy keeps the order in which each date first appears, and
        /// r.WorkingTimes is already in Start order, so groups come out in date order. Inside a
        /// group, rows sort by StartTime, then Name, then KindOfWork, all compared as formatted
        /// strings.
        /// </summary>
        private void _SetWorkingTimesGroupedByDateAndSorted(MyTaskReport myTaskReport)
        {
            // Copies the rows into a new list before grouping them.
            List<WorkingTimeDetail> workingTimeDetailsInDateOrder = myTaskReport.WorkingTimes.ToList();

            myTaskReport.WorkingTimeDetailGroupedByDateAndSorted = workingTimeDetailsInDateOrder.GroupBy(wt => wt.Date)
                .Select(group => new WorkingTimeDetailGroupedByDateAndSorted
                {
                    Date = group.Key, WorkingTimes = group
                        .OrderBy(wt => wt.StartTime)
                        .ThenBy(wt => wt.Name)
                        .ThenBy(wt => wt.KindOfWork)
                        .ToList()
                })
                .ToList();
        }
        
        
        /// <summary>
        /// Appends one detail per order item in the given position order. r.OrderItems is added to
        /// but not created here, so it must already exist on the report.
        /// </summary>
        private void _SetOrderItems(MyTaskReport myTaskReport, List<IOrderItem> orderItems)
        {
            foreach (IOrderItem orderItem in orderItems)
            {
                OrderItemDetail orderItemDetail = new OrderItemDetail
                {
                    Id = orderItem.Id,
                    Reference = orderItem.Reference,
                    UserPositionName = orderItem.UserPositionName,
                    Name = orderItem.Name,
                    SpecificSerialNo = orderItem.SpecificSerialNo
                    
                };
                
                myTaskReport.OrderItems.Add(orderItemDetail);
            }
        }

        /// <summary>
        /// Reads the logged-in employee and that employee's contact. If the employee is missing, a
        /// null contact id is passed on. A null contact leaves every app-user contact field null
        /// through the ?. chain, and any exception is logged with high priority and not rethrown.
        /// </summary>
        private async Task _SetAppUserDetail(MyTaskReport r)
        {
            try
            {
                var loggedEmployee = await this._employeeService.GetLoggedEmployee();
                r.AppUserFullName = loggedEmployee?.FullName;

                var contact = await this._contactService.GetContactAsync(loggedEmployee?.ContactId);
                r.AppUserEmail = contact?.Email;
                r.AppUserMobile = contact?.Mobile;
                r.AppUserPhone = contact?.Phone;
                r.AppUserCompanyName = contact?.Company;
                r.AppUserCountry = contact?.Country;
                r.AppUserCity = contact?.City;
                r.AppUserPostCode = contact?.PostCode;
                r.AppUserStreet = contact?.Street;
            }
            catch (Exception e)
            {
                this._logger.Log(AnalyticsName.Error,
                    $"{nameof(ProtocolDataService)}.{nameof(this._SetAppUserDetail)} - Set app user detail failed.", e,
                    LogPriority.High);
            }
        }

        /// <summary>
        /// Builds totals and per-row details from finished entries only; entries with any other
        /// status contribute nothing. Travel is arrival plus departure, split into active rows
        /// (IsDriver true) and passive rows (IsDriver false). Break-and-pause combines break
        /// entries with the pause minutes of non-break entries. Effective time is work plus arrival
        /// plus departure.
        /// </summary>
        private void _SetWorkingTimes(MyTaskReport r, List<WorkingTime> workingTimes,
            List<MyTaskView> allResourceAllocations, List<IEmployee> employees, List<IOrderItem> orderItems)
        {
            List<WorkingTime> workingTimesFinished =
                workingTimes.Where(t => t.Status == WorkingTimeStatus.Finished).ToList();

            //pause time
            var sumPauseTime = TimeSpan.FromMinutes(
                (double)(workingTimesFinished.Where(t =>
                        t.Status == WorkingTimeStatus.Finished && t.PauseTime.HasValue &&
                        t.KindOfWork != IndmKindOfWork.Break)
                    .Sum(i => i.PauseTime) ?? 0));

            // PauseTime is a number of minutes, summed before the conversion to a TimeSpan, and a
            // null sum becomes zero. For example, pauses of 15 and 30 on two worktime entries give
            // 45 minutes. Pause values on Break entries are left out, because the break entry's
            // own time is counted as break time.
            r.SumPauseTime = sumPauseTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));


            //work time
            var sumWorkingTime = workingTimesFinished
                .Where(t => t.Status == WorkingTimeStatus.Finished && t.TimeWorked.HasValue &&
                            t.KindOfWork == IndmKindOfWork.Worktime).ToList()
                .Sum(t => t.TimeWorked);

            // Only Worktime entries with a TimeWorked value count toward this sum; arrival,
            // departure and break entries are summed separately below.
            r.SumWorkingTime = sumWorkingTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));


            //arrivalTime

            List<IGrouping<bool, WorkingTime>> arrivalTimes = workingTimesFinished
                .Where(t => t.Status == WorkingTimeStatus.Finished && t.TimeWorked.HasValue &&
                            t.KindOfWork == IndmKindOfWork.Arrival).ToList().GroupBy(x => x.IsDriver).ToList();

            // Arrival entries are grouped by IsDriver: the true group is active time and the false
            // group passive; a missing group gives zero. For example, driver arrivals of 1 h and
            // 30 min plus a passenger arrival of 45 min give active 1 h 30 min, passive 45 min and
            // a total of 2 h 15 min.
            TimeSpan arrivalTimeActive = arrivalTimes.FirstOrDefault(x => x.Key == true)?.Sum(x => x.TimeWorked) ??
                                         TimeSpan.Zero;
            TimeSpan arrivalTimePassive =
                arrivalTimes.FirstOrDefault(x => x.Key == false)?.Sum(x => x.TimeWorked) ?? TimeSpan.Zero;

            var sumArrivalTime = arrivalTimeActive + arrivalTimePassive;

            r.SumArrivalTime = sumArrivalTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            r.SumArrivalTimeActive = arrivalTimeActive.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            r.SumArrivalTimePassive = arrivalTimePassive.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));


            //departure time
            List<IGrouping<bool, WorkingTime>> departureTimes = workingTimesFinished
                .Where(t => t.Status == WorkingTimeStatus.Finished && t.TimeWorked.HasValue &&
                            t.KindOfWork == IndmKindOfWork.Departure).ToList().GroupBy(x => x.IsDriver).ToList();

            // Same split as for arrivals, applied to Departure entries.
            TimeSpan departureTimeActive = departureTimes.FirstOrDefault(x => x.Key == true)?.Sum(x => x.TimeWorked) ??
                                           TimeSpan.Zero;
            TimeSpan departureTimePassive =
                departureTimes.FirstOrDefault(x => x.Key == false)?.Sum(x => x.TimeWorked) ?? TimeSpan.Zero;

            var sumDepartureTime = departureTimeActive + departureTimePassive;

            r.SumDepartureTime = sumDepartureTime.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            r.SumDepartureTimeActive = departureTimeActive.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            r.SumDepartureTimePassive = departureTimePassive.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));


            //traveling time
            var sumTravelTime = sumDepartureTime + sumArrivalTime;
            // Travel time adds the departure and arrival totals; the active and passive versions
            // below add the matching halves.
            r.SumTravelTime = sumTravelTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            var sumTravelTimeActive = departureTimeActive + arrivalTimeActive;
            r.SumTravelTimeActive = sumTravelTimeActive.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            var sumTravelTimePassive = departureTimePassive + arrivalTimePassive;
            r.SumTravelTimePassive = sumTravelTimePassive.ToHoursAndMinutesString(
                this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            //Distance traveled
            List<IGrouping<bool, WorkingTime>> distance = workingTimesFinished
                .Where(t => t.Status == WorkingTimeStatus.Finished && t.DistanceTraveled.HasValue &&
                            t.IsTraveling).ToList().GroupBy(x => x.IsDriver).ToList();

            // Distance counts entries flagged IsTraveling that carry a distance, split by IsDriver
            // and summed as decimals. It is formatted with the protocol culture's general number
            // format, so the decimal separator follows the protocol language.
            decimal distanceTraveledPassive =
                distance.FirstOrDefault(x => x.Key == false)?.Sum(x => x.DistanceTraveled ?? 0) ?? decimal.Zero;
            decimal distanceTraveledActive =
                distance.FirstOrDefault(x => x.Key == true)?.Sum(x => x.DistanceTraveled ?? 0) ?? decimal.Zero;
            var sumDistanceTraveled = distanceTraveledActive + distanceTraveledPassive;

            r.SumDistanceTraveled = sumDistanceTraveled.ToString(NumericFormatsToString.GeneralNumber, this._protocolCulture);
            r.SumDistanceTraveledActive = distanceTraveledActive.ToString(NumericFormatsToString.GeneralNumber, this._protocolCulture);
            r.SumDistanceTraveledPassive = distanceTraveledPassive.ToString(NumericFormatsToString.GeneralNumber, this._protocolCulture);

            //break time
            var sumBreakTime = workingTimesFinished.Where(t =>
                    t.Status == WorkingTimeStatus.Finished && t.TimeWorked.HasValue &&
                    t.KindOfWork == IndmKindOfWork.Break)
                .Sum(t => t.TimeWorked);
            // Break time is the worked time of Break entries, kept separate from the pause minutes
            // recorded on other entries.
            r.SumBreakTime = sumBreakTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation"));

            
            // Adds break entries' time to the pause minutes of non-break entries; for example, a
            // 30 min break plus 45 min of pauses give 1 h 15 min.
            var sumTotalBreakAdnPauseTime = sumBreakTime + sumPauseTime;
            
            r.TotalBreakAndPauseTime = sumTotalBreakAdnPauseTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation")) ;

            
            //Total Effective time 
            var totalEffectiveTime = sumWorkingTime + sumDepartureTime + sumArrivalTime;
            
            // Breaks and pauses are not part of effective time. For example, 6 h of work, 1 h of
            // arrival and 1 h of departure give 8 h.
            r.TotalEffectiveTime = totalEffectiveTime.ToHoursAndMinutesString(this._localizer.GetText("Lbl_HourAbbreviation"),
                this._localizer.GetText("Lbl_MinuteAbbreviation")) ;
            

            // Each finished entry becomes one row in the chronological order of the input list.
            foreach (WorkingTime wt in workingTimesFinished)
            {
                WorkingTimeDetail wtd = new WorkingTimeDetail();
                wtd.Name = wt.Name;

                // Both branches read .Value directly, so a finished entry must carry the chosen
                // pair of times; a null value throws InvalidOperationException.
                if (this._workingTimeSettings.IsTimezoneSupportEnabled == true)
                {
                    wtd.Date = wt.StartInTimezone.Value.Date.ToFormattedString(this._dateFormatString, this._protocolCulture);
                    
                    wtd.StartTime = wt.StartInTimezone.Value.ToFormattedString(this._timeFormatString, this._protocolCulture);
                
                    wtd.EndTime = wt.EndInTimezone.Value.ToFormattedString(this._timeFormatString, this._protocolCulture);    
                }
                else
                {
                    wtd.Date = wt.DisplayStart.Value.Date.ToFormattedString(this._dateFormatString, this._protocolCulture);

                    wtd.StartTime = wt.DisplayStart.Value.ToFormattedString(this._timeFormatString, this._protocolCulture);
                    
                    wtd.EndTime = wt.DisplayEnd.Value.ToFormattedString(this._timeFormatString, this._protocolCulture);
                }
                
                // Each boolean appears in three forms: the localized word, the localized symbol
                // and the plain bool.ToString() text.
                wtd.IsBillable = this._GetLocalizedString( wt.IsBillable);
                wtd.IsBillableCheck = this._GetLocalizedSymbol(wt.IsBillable);
                wtd.IsBillableBool = wt.IsBillable.ToString();
                
                // The Original fields show the stored Start and End with their own offset
                // appended. With an HH:mm time format, 08:30 stored at +02:00 prints as "08:30 UTC
                // +02:00". The sign is written separately because a custom TimeSpan format such as
                // hh\:mm never emits a minus sign.
                wtd.OriginalDate = wt.Start.Value.Date.ToFormattedString(this._dateFormatString, this._protocolCulture);

                wtd.OriginalStartTime = $"{wt.Start.Value.ToFormattedString(this._timeFormatString, this._protocolCulture)} UTC {(wt.Start.Value.Offset >= TimeSpan.Zero ? "+" : "-")}{wt.Start.Value.Offset:hh\\:mm}";
                wtd.OriginalEndTime = $"{wt.End.Value.ToFormattedString(this._timeFormatString, this._protocolCulture)} UTC {(wt.End.Value.Offset >= TimeSpan.Zero ? "+" : "-")}{wt.End.Value.Offset:hh\\:mm}";
                
                wtd.Note = wt.Note;
                
                wtd.KindOfWork = this._localizer.GetText(wt.KindOfWork.GetDescription());
                
                // The IsActive fields mirror IsDriver, the same flag that splits travel into
                // active and passive.
                wtd.IsActive = this._GetLocalizedString(wt.IsDriver);
                wtd.IsActiveCheck = this._GetLocalizedSymbol(wt.IsDriver);

                // Links the row back to its allocation through ResourceAllocationId. If no covered
                // allocation matches, the employee, reference and position fields stay unset.
                MyTaskView resourceAllocation = allResourceAllocations.FirstOrDefault(x => x.Id == wt.ResourceAllocationId);

               
                if (resourceAllocation != null)
                {   
                    if (resourceAllocation.EmployeeId != null)
                    {
                        // An employee id with no match in the loaded employees leaves EmployeeName
                        // null.
                        wtd.EmployeeName = employees.FirstOrDefault(x => x.Id == resourceAllocation.EmployeeId)
                            ?.FullName;
                    }
                    
                    wtd.OrderItemReference = resourceAllocation.OrderItemReference;


                    // Falls back to an empty string when the order item is not among the covered
                    // ones or has no position name.
                    wtd.UserPositionName =
                        orderItems.FirstOrDefault(x => x.Id == resourceAllocation.OrderItemId)?.UserPositionName ?? string.Empty;
                }


                // A missing or zero duration prints as an empty string rather than a zero time,
                // here and for planned and pause time.
                var timeWorked = wt.TimeWorked ?? TimeSpan.Zero;
                wtd.TimeWorked = timeWorked == TimeSpan.Zero ? string.Empty : timeWorked.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));
                
                var plannedTime = wt.PlannedTime ?? TimeSpan.Zero;
                wtd.PlannedTime = plannedTime == TimeSpan.Zero ? string.Empty : plannedTime.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));

                // PauseTime is stored in minutes; for example, 90 becomes a TimeSpan of 1 h 30 min
                // before formatting.
                var pauseTime = wt.PauseTime != null
                    ? TimeSpan.FromMinutes((double)wt.PauseTime.Value)
                    : TimeSpan.Zero;

                wtd.PauseTime = pauseTime == TimeSpan.Zero ? string.Empty :
                    TimeSpan.FromMinutes((double)pauseTime.TotalMinutes).ToHoursAndMinutesString(
                        this._localizer.GetText("Lbl_HourAbbreviation"),
                        this._localizer.GetText("Lbl_MinuteAbbreviation"));

                // Only Arrival and Departure rows show a distance, although the distance totals
                // above select entries by IsTraveling instead.
                wtd.DistanceTraveled = (wt.KindOfWork == IndmKindOfWork.Arrival ||
                                        wt.KindOfWork == IndmKindOfWork.Departure) &&
                                       wt.DistanceTraveled.HasValue
                    ? wt.DistanceTraveled.Value.ToString(NumericFormatsToString.GeneralNumber,
                        this._protocolCulture)
                    : string.Empty;


                // Every finished row is added to WorkingTimes. Traveling rows are also added to
                // the traveling list and to the active or passive list according to IsDriver;
                // non-traveling Worktime rows are also added to the productive list. Break rows
                // and other kinds appear only in the main list.
                r.WorkingTimes.Add(wtd);

                if (wt.IsTraveling)
                {
                    r.WorkingTimesTraveling.Add(wtd);

                    if (wt.IsDriver)
                    {
                        r.WorkingTimesTravelingActive.Add(wtd);
                    }
                    else
                    {
                        r.WorkingTimesTravelingPassive.Add(wtd);
                    }
                }
                else if (wt.KindOfWork == IndmKindOfWork.Worktime)
                {
                    r.WorkingTimesProductive.Add(wtd);
                }
            }
        }

        
    
        /// <summary>
        /// Groups finished entries that have a StartInTimezone by that value's calendar date,
        /// whatever the timezone-support setting. Groups keep the order in which their first entry
        /// appears in the input, which is sorted by Start.
        /// </summary>
        private void _SetWorkingTimesGroupedByDate(MyTaskReport r, List<WorkingTime> workingTimes)
        {
            List<List<WorkingTime>> workingTimesGroupedByDate = workingTimes
                .Where(s => s.Status == WorkingTimeStatus.Finished && s.StartInTimezone.HasValue)
                .GroupBy(t => t.StartInTimezone.Value.Date).Select(x => x.ToList())
                .ToList();

            foreach (List<WorkingTime> workingTimesGroup in workingTimesGroupedByDate)
            {
                WorkingTimeDetailGroupedByDate wtdd = new WorkingTimeDetailGroupedByDate();
                // The group's date is taken from its first entry, because all entries in the group
                // share the same date.
                wtdd.Date = workingTimesGroup.First().StartInTimezone.Value.Date.ToFormattedString(this._dateFormatString, this._protocolCulture);

                // Only arrival entries with a TimeWorked value count, and a zero total prints as
                // an empty string.
                var arrivalTime = workingTimesGroup.Where(t =>
                        t.KindOfWork == IndmKindOfWork.Arrival && t.TimeWorked.HasValue)
                    .Sum(x => x.TimeWorked);
                
                wtdd.ArrivalTime = arrivalTime == TimeSpan.Zero ? string.Empty : arrivalTime.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));

                var departureTime = workingTimesGroup.Where(t =>
                        t.KindOfWork == IndmKindOfWork.Departure && t.TimeWorked.HasValue)
                    .Sum(x => x.TimeWorked);
                
                wtdd.DepartureTime = departureTime == TimeSpan.Zero ? string.Empty : departureTime.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));
                
                var workTime = workingTimesGroup.Where(t =>
                        t.KindOfWork == IndmKindOfWork.Worktime && t.TimeWorked.HasValue)
                    .Sum(x => x.TimeWorked);
                
                wtdd.WorkTime = workTime == TimeSpan.Zero ? string.Empty : workTime.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));
                
                // Sums the pause minutes of non-break entries that have a TimeWorked value. The
                // overall pause total does not require TimeWorked, so the per-day pauses can add
                // up to less than it.
                var pauseTime = TimeSpan.FromMinutes((double)workingTimesGroup.Where(t =>
                        t.KindOfWork != IndmKindOfWork.Break && t.TimeWorked.HasValue)
                    .Sum(x => x.PauseTime ?? 0));
                
                wtdd.PauseTime = pauseTime == TimeSpan.Zero ? string.Empty : pauseTime.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));
                
                // Break entries' own worked time for the day; a zero total prints as an empty
                // string.
                var breakTime = workingTimesGroup.Where(t =>
                        t.KindOfWork == IndmKindOfWork.Break && t.TimeWorked.HasValue)
                    .Sum(x => x.TimeWorked);
                
                wtdd.BreakTime = breakTime == TimeSpan.Zero ? string.Empty : breakTime.ToHoursAndMinutesString(
                    this._localizer.GetText("Lbl_HourAbbreviation"),
                    this._localizer.GetText("Lbl_MinuteAbbreviation"));
                
                // Distance per day includes only Arrival and Departure entries, matching the
                // per-row distance, and a zero total prints as an empty string.
                var distance = workingTimesGroup.Where(t =>
                        (t.KindOfWork == IndmKindOfWork.Departure || t.KindOfWork == IndmKindOfWork.Arrival) &&
                        t.DistanceTraveled.HasValue)
                    .Sum(x => x.DistanceTraveled ?? 0);
                
                wtdd.Distance = distance == 0 ? string.Empty : distance.ToString(NumericFormatsToString.GeneralNumber, this._protocolCulture);

                
                r.WorkingTimesGroupedByDate.Add(wtdd);
            }
        }

        /// <summary>
        /// Fetches expenses per covered allocation, walking order items in position order. Within
        /// one allocation, rows sort by currency id, then name. The totals hold one entry per
        /// currency id across all fetched expenses. For example, EUR 10 and EUR 5.50 plus USD 20
        /// give two totals, 15.50 and 20, both formatted with the protocol culture's currency
        /// format.
        /// </summary>
        private async Task _SetExpenses(IMyTask myTask, MyTaskReport r, List<MyTaskView> allResourceAllocations, List<IOrderItem> orderItems)
        {
            // The lists are created here, so a report with no covered allocations still gets empty
            // expense lists rather than null.
            r.Expenses = new List<ExpenseDetail>();
            
            List<Expense> expenses = new List<Expense>();

            foreach (IOrderItem orderItem in orderItems)
            {
                foreach (MyTaskView resourceAllocation in allResourceAllocations.Where(x=>x.OrderItemId == orderItem.Id).ToList())
                {
                    // The query key holds only the allocation id; unlike the working-time query,
                    // no time zone is passed.
                    MyTask task = new MyTask { Id = resourceAllocation.Id };

                    List<Expense> expensesForTask = await this._expenseService.GetExpensesAsync(task);

                    expenses.AddRange(expensesForTask);

                    // A missing price prints as an empty string, and a blank currency id becomes
                    // an empty string in the row.
                    foreach (Expense expense in expensesForTask.OrderBy(x => x.CurrencyId).ThenBy(x => x.Name))
                    {
                        ExpenseDetail expenseDetail = new ExpenseDetail
                        {
                            Name = expense.Name, Note = expense.Note, 
                            Price = (expense.Price.HasValue ? expense.Price.Value.ToString(NumericFormatsToString.Currency, this._protocolCulture) : string.Empty),
                            Currency = !expense.CurrencyId.IsNullOrWhiteSpace() ? expense.CurrencyId : string.Empty, 
                            OrderItemReference = resourceAllocation.OrderItemReference,
                            UserPositionName = orderItem.UserPositionName ?? string.Empty
                        };
                        
                        r.Expenses.Add(expenseDetail);
                    }
                }
            }
            
            // Groups by the raw CurrencyId, so expenses with a null id form their own total whose
            // Currency is null; a missing price counts as zero in the sum.
            List<IGrouping<string, Expense>> currencyGroups = expenses.GroupBy(x => x.CurrencyId).ToList();
            
            r.TotalExpenses = new List<TotalExpenseDetail>();
            foreach (IGrouping<string, Expense> currencyGroup in currencyGroups)
            {
                TotalExpenseDetail totalExpenseDetail = new TotalExpenseDetail
                {
                    Currency = currencyGroup.Key, 
                    Price = currencyGroup.Sum(x => x.Price ?? 0).ToString(NumericFormatsToString.Currency, this._protocolCulture)
                };
                
                r.TotalExpenses.Add(totalExpenseDetail);
            }
        }

        /// <summary>
        /// Refreshes the format and culture fields but not the time zone. The signature instant is
        /// converted with ToLocalTime, so it shows in the device's zone, not the task's. Date, Time
        /// and DateTime all format that same local instant. Role is the enum description text, used
        /// without localization.
        /// </summary>
        public SignatureReport GetSignatureReportData(ISignature signature, Stream signatureImageStream)
        {
            this._dateTimeFormatString = this._protocolSettings.ProtocolDateTimeFormatString;

            this._dateFormatString = this._protocolSettings.ProtocolDateFormatString;

            this._timeFormatString = this._protocolSettings.ProtocolTimeFormatString;

            this._protocolCulture = this._protocolSettings.ProtocolFormattingLanguage;

            return new SignatureReport
            {
                Name = signature.SignerFullName,
                Role = signature.SignerRole.GetDescription(),
                Date = signature.SignatureDate.ToLocalTime().ToFormattedString(this._dateFormatString, this._protocolCulture),
                Time = signature.SignatureDate.ToLocalTime().ToFormattedString(this._timeFormatString, this._protocolCulture),
                DateTime = signature.SignatureDate.ToLocalTime().ToFormattedString(this._dateTimeFormatString, this._protocolCulture),
                SignatureImageBase64 = signatureImageStream.ConvertToBase64()
            };
        }

        /// <summary>
        /// Collects actual materials for every covered allocation, walking order items in position
        /// order and, within one item, allocations by start. The rows then follow that collection
        /// order.
        /// </summary>
        private async Task _SetMaterial(IMyTask myTask, MyTaskReport r, List<MyTaskView> allResourceAllocations, List<IOrderItem> orderItems)
        {

            List<Material> materials = new List<Material>();
            foreach (IOrderItem orderItem in orderItems)
            {
                foreach (MyTaskView resourceAllocation in allResourceAllocations.Where(x=>x.OrderItemId == orderItem.Id).OrderBy(x=>x.Start).ToList())
                {
                    MyTask task = new MyTask { Id = resourceAllocation.Id };

                    List<Material> materialsForTask = await this._materialService.GetMaterialsAsync(task, IndmConfirmationObjectType.Actual);

                    materials.AddRange(materialsForTask);


                }
            }
            // The count of collected materials is stored as plain text.
            r.MaterialsCount = materials?.Count.ToString();

            // Created here, so an empty material set still yields an empty list.
            r.Materials = new List<MaterialDetail>();

            foreach(Material ma in materials)
            {
                // Text fields are trimmed, and a null volume stays null. Each boolean flag comes
                // in word, symbol and plain True/False forms, like the working-time rows.
                MaterialDetail md = new MaterialDetail {
                    Name = ma.Name?.Trim(),
                    Note = ma.Note?.Trim(),
                    ArticleNumber = ma.IndmMaterial?.GedmLocalId?.Trim(),
                    Volume = ma.Volume?.ToString(NumericFormatsToString.DecimalGroupSeparatorThreePlaceholders, this._protocolCulture),
                    VolumeUnit = ma.VolumeUnit?.Trim(),
                    
                    IsBillable = this._GetLocalizedString(ma.IsBillable),
                    IsBillableCheck = this._GetLocalizedSymbol(ma.IsBillable),
                    IsBillableBool = ma.IsBillable.ToString(),
                    
                    IsInstalled = this._GetLocalizedString(ma.IsInstalled),
                    IsInstalledCheck = this._GetLocalizedSymbol(ma.IsInstalled),
                    IsInstalledBool = ma.IsInstalled.ToString(),
                    
                    IsDismantled = this._GetLocalizedString(ma.IsDismantled),
                    IsDismantledCheck = this._GetLocalizedSymbol(ma.IsDismantled),
                    IsDismantledBool = ma.IsDismantled.ToString(),
                    
                    IsReplaced = this._GetLocalizedString(ma.IsReplaced),
                    IsReplacedCheck = this._GetLocalizedSymbol(ma.IsReplaced),
                    IsReplacedBool = ma.IsReplaced.ToString(),
                    
                    
                    SerialNumber = ma.SerialNumber?.Trim(),
                    ExchangeSerialNumber = ma.ExchangeSerialNumber?.Trim(),
                    
                    
                };

                // A blank serial number or exchange serial number prints as "-" so the column is
                // never empty.
                md.SerialNumber = !md.SerialNumber.IsNullOrWhiteSpace() ? md.SerialNumber : "-";
                md.ExchangeSerialNumber = !md.ExchangeSerialNumber.IsNullOrWhiteSpace() ? md.ExchangeSerialNumber : "-";
                
                // The row is linked to its allocation by ResourceAllocationId; without a match,
                // both the reference and the position become empty strings.
                MyTaskView resourceAllocation = allResourceAllocations.FirstOrDefault(x => x.Id == ma.ResourceAllocationId);
                md.OrderItemReference = resourceAllocation?.OrderItemReference ?? string.Empty;
                md.UserPositionName = orderItems.FirstOrDefault(x => x.Id == resourceAllocation?.OrderItemId)?.UserPositionName ?? string.Empty;

                r.Materials.Add(md);
            }
        }

        /// <summary>
        /// For each covered allocation, fetches attachments of type Attachment sorted by name.
        /// External usage keeps only externally flagged attachments; Internal and Personal keep all
        /// of them. Images become photo details, and every attachment with a known media type also
        /// becomes a general detail, so an image appears in both lists.
        /// </summary>
        private async Task _SetAttachments(IMyTask myTask, MyTaskReport r, IndmAttachmentUsageType usageType, List<MyTaskView> allResourceAllocations, List<IOrderItem> orderItems)
        {
            r.Attachments = new List<AttachmentDetail>();
            r.PhotoAttachments = new List<AttachmentPhotoDetail>();
            r.CheckListPhotoAttachments = new List<AttachmentPhotoDetail>();
            foreach (IOrderItem orderItem in orderItems)
            {
                foreach (MyTaskView resourceAllocation in allResourceAllocations.Where(x=>x.OrderItemId == orderItem.Id))
                {
                    // The query key carries the allocation id and its order item id.
                    MyTask task = new MyTask{Id = resourceAllocation.Id, OrderItemId = resourceAllocation.OrderItemId};
                    ICollection<IAttachment> attachmentsAll = await this._attachmentService.GetAttachmentsAsync(task, IndmAttachmentType.Attachment);
                    
                    List<IAttachment> attachments = attachmentsAll.OrderBy(x => x.Name).ToList();
                    if (usageType == IndmAttachmentUsageType.External)
                    {
                        attachments = attachments.Where(t => t.UsageType == IndmAttachmentUsageType.External).ToList();
                    }
                    
                    if (attachments.Any())
                    {
                        // Link lifetime comes from settings in days; for example, 7 gives a
                        // seven-day TimeSpan for each download link created for this allocation.
                        TimeSpan linkLifeTime = TimeSpan.FromDays(this._protocolSettings.DownloadLinkLifeTimeDays);
                        
                        foreach (IAttachment attachment in attachments.Where(t =>
                            t.MediaType == MediaTypeEnum.Image))
                        {

                            AttachmentPhotoDetail atPhoto = new AttachmentPhotoDetail();
                            atPhoto.Name = attachment.Name;
                            atPhoto.Note = attachment.Note;
                            atPhoto.OrderItemReference = orderItem.Reference;
                            atPhoto.UserPositionName = orderItem.UserPositionName;

                            // A stored thumbnail is used as is. Otherwise one is generated from
                            // the local file at the configured default size; any failure there is
                            // ignored and leaves Thumbnail unset, so a single unreadable file does
                            // not stop the report.
                            if (attachment.Thumbnail.IsNullOrEmpty())
                            {
                                byte[] thumb = null;
                                try
                                {
                                    MediaInfo mediaInfo = new MediaInfo(
                                        await this._attachmentService.GetFullLocalStoragePathAsync(attachment), this._mediaTools,
                                        attachment.Name);
                                    thumb = await mediaInfo.GetThumbnail(this._protocolSettings.ThumbnailDefaultSize);
                                }
                                catch
                                {
                                   
                                }

                                if (thumb != null)
                                {
                                    atPhoto.Thumbnail = Convert.ToBase64String(thumb);
                                }


                                thumb = null;
                            }
                            else
                            {
                                atPhoto.Thumbnail = Convert.ToBase64String(attachment.Thumbnail);
                            }


                            // A failed link request is logged and the photo is still added, with
                            // no download link.
                            try
                            {
                                atPhoto.DownloadLink = await this._attachmentService.GetDownloadLinkAsync(attachment,
                                    linkLifeTime);
                            }
                            catch (Exception e)
                            {
                                this._logger.Log(AnalyticsName.GetDownloadLink,
                                    $"Get of download link for attachment {atPhoto.Name} failed.", e,
                                    LogPriority.High);
                            }


                            // Photos tied to a check list item are also added to
                            // CheckListPhotoAttachments, as the same object. The header and sort
                            // sequence are copied only when that item is in r.CheckListItems,
                            // which holds only items that passed the same usage filter in
                            // _SetCheckLists.
                            if (!attachment.CheckListItemId.IsNullOrWhiteSpace())
                            {
                                var clHeader = r.CheckListItems
                                    .FirstOrDefault(x => x.Id == attachment.CheckListItemId);

                                if (clHeader != null)
                                {
                                    atPhoto.CheckListHeader = clHeader.HeaderLine;

                                    atPhoto.SortSequence = clHeader.SortSequence;
                                }

                                r.CheckListPhotoAttachments.Add(atPhoto);
                            }
                            
                             r.PhotoAttachments.Add(atPhoto);
                            
                           
                        }
                        

                        // Adds a general entry for every attachment with a known media type,
                        // images included.
                        foreach (IAttachment attachment in attachments.Where(t =>
                            (t.MediaType != MediaTypeEnum.Unknown)))
                        {
                            AttachmentDetail atDetail = new AttachmentDetail();
                            atDetail.Name = attachment.Name;
                            atDetail.Note = attachment.Note;
                            atDetail.MediaType = attachment.MediaType.GetDescription();
                            atDetail.OrderItemReference = orderItem.Reference;
                            atDetail.UserPositionName = orderItem.UserPositionName;

                           

                            // A failed link request is logged and the entry is still added, with
                            // no download link.
                            try
                            {
                                atDetail.DownloadLink =
                                    await this._attachmentService.GetDownloadLinkAsync(attachment, linkLifeTime);
                            }
                            catch (Exception e)
                            {
                                this._logger.Log(AnalyticsName.GetDownloadLink,
                                    $"Get of download link for attachment {atDetail.Name} failed.", e,
                                    LogPriority.High);
                            }

                            r.Attachments.Add(atDetail);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Walks the allocations directly and asks for attachments per order item, built from the
        /// allocation's order item id and order id, instead of per allocation. Rows take the
        /// allocation's order item reference and carry no position name or check list header.
        /// </summary>
        private async Task _SetCheckListAttachments(IMyTask myTask, MyTaskReport r, IndmAttachmentUsageType usageType, List<MyTaskView> allResourceAllocations, List<IOrderItem> orderItems)
        {
            r.Attachments = new List<AttachmentDetail>();


            foreach (MyTaskView resourceAllocation in allResourceAllocations)
            {
                OrderItem orderItem = new OrderItem{Id = resourceAllocation.OrderItemId, OrderId = resourceAllocation.OrderId};
                
                ICollection<IAttachment> attachmentsAll = await this._attachmentService.GetAttachmentsAsync(orderItem, IndmAttachmentType.Attachment);
                    
                List<IAttachment> attachments = attachmentsAll.OrderBy(x => x.Name).ToList();
                if (usageType == IndmAttachmentUsageType.External)
                {
                    attachments = attachments.Where(t => t.UsageType == IndmAttachmentUsageType.External).ToList();
                }
                
                if (attachments.Any())
                    {
                        // Lifetime in days from settings, computed only when this allocation has
                        // any attachment.
                        TimeSpan linkLifeTime = TimeSpan.FromDays(this._protocolSettings.DownloadLinkLifeTimeDays);
                        r.PhotoAttachments = new List<AttachmentPhotoDetail>();
                        foreach (IAttachment attachment in attachments.Where(t =>
                            t.MediaType == MediaTypeEnum.Image))
                        {
                            AttachmentPhotoDetail atPhoto = new AttachmentPhotoDetail();
                            atPhoto.Name = attachment.Name;
                            atPhoto.Note = attachment.Note;
                            atPhoto.OrderItemReference = resourceAllocation.OrderItemReference;

                            // Same thumbnail rule as in _SetAttachments: stored bytes first,
                            // otherwise a generated thumbnail, and generation failures are
                            // ignored.
                            if (attachment.Thumbnail.IsNullOrEmpty())
                            {
                                byte[] thumb = null;
                                try
                                {
                                    MediaInfo mediaInfo = new MediaInfo(
                                        await this._attachmentService.GetFullLocalStoragePathAsync(attachment), this._mediaTools,
                                        attachment.Name);
                                    thumb = await mediaInfo.GetThumbnail(this._protocolSettings.ThumbnailDefaultSize);
                                }
                                catch
                                {
                                   
                                }

                                if (thumb != null)
                                {
                                    atPhoto.Thumbnail = Convert.ToBase64String(thumb);
                                }


                                thumb = null;
                            }
                            else
                            {
                                atPhoto.Thumbnail = Convert.ToBase64String(attachment.Thumbnail);
                            }


                            // A link failure is logged and the photo row is still added, with no
                            // link.
                            try
                            {
                                atPhoto.DownloadLink = await this._attachmentService.GetDownloadLinkAsync(attachment,
                                    linkLifeTime);
                            }
                            catch (Exception e)
                            {
                                this._logger.Log(AnalyticsName.GetDownloadLink,
                                    $"Get of download link for attachment {atPhoto.Name} failed.", e,
                                    LogPriority.High);
                            }

                            r.PhotoAttachments.Add(atPhoto);
                        }


                        foreach (IAttachment attachment in attachments.Where(t =>
                            (t.MediaType != MediaTypeEnum.Unknown)))
                        {
                            AttachmentDetail atDetail = new AttachmentDetail();
                            atDetail.Name = attachment.Name;
                            atDetail.Note = attachment.Note;
                            atDetail.MediaType = attachment.MediaType.GetDescription();
                            atDetail.OrderItemReference = resourceAllocation.OrderItemReference;

                            // A link failure is logged and the attachment row is still added, with
                            // no link.
                            try
                            {
                                atDetail.DownloadLink =
                                    await this._attachmentService.GetDownloadLinkAsync(attachment, linkLifeTime);
                            }
                            catch (Exception e)
                            {
                                this._logger.Log(AnalyticsName.GetDownloadLink,
                                    $"Get of download link for attachment {atDetail.Name} failed.", e,
                                    LogPriority.High);
                            }

                            r.Attachments.Add(atDetail);
                        }
                    }
                
            }
        }

        /// <summary>
        /// Loads check list items per covered allocation, walking order items in position order.
        /// External usage keeps only external items; Internal and Personal keep all. IsAccomplished
        /// has three states, and null gives empty strings in all three BooleanValue forms.
        /// </summary>
        private async Task _SetCheckLists(IMyTask myTask, MyTaskReport r, IndmUsageType usageType, List<MyTaskView> allResourceAllocations, List<IOrderItem> orderItems)
        {
            // Rebuilt on each call; _SetAttachments later searches this list by item Id.
            r.CheckListItems = new List<CheckListItemDetail>();
            foreach (IOrderItem orderItem in orderItems)
            {
                foreach (MyTaskView resourceAllocation in allResourceAllocations.Where(x=>x.OrderItemId == orderItem.Id))
                {
                    MyTask task = new MyTask { Id = resourceAllocation.Id };
                    
                    List<CheckListItem> checkListItems = await this._checkListService.GetCheckListItems(task);
                
                    if (usageType == IndmUsageType.External)
                    {
                        checkListItems = checkListItems.Where(t => t.UsageType == IndmUsageType.External).ToList();
                    }
                    foreach (CheckListItem checkListItemresult in checkListItems)
                    {
                        CheckListItemDetail cld = new CheckListItemDetail
                        {
                            Id = checkListItemresult.Id
                            , HeaderLine = checkListItemresult.HeaderLine, 
                            SortSequence = checkListItemresult.SortSequence,
                            VolumeUnit = checkListItemresult.VolumeUnit,
                            Remark = checkListItemresult.Remark,
                            IsDone = this._GetLocalizedString(checkListItemresult.IsDone),
                            IsDoneBool = checkListItemresult.IsDone.ToString(),
                            IsDoneCheck = this._GetLocalizedSymbol(checkListItemresult.IsDone),
                            IsMandatory = this._GetLocalizedString(checkListItemresult.IsMandatory),
                            IsMandatoryBool = checkListItemresult.IsMandatory.ToString(),
                            IsMandatoryCheck = this._GetLocalizedSymbol(checkListItemresult.IsMandatory),
                            BooleanValue = checkListItemresult.IsAccomplished == null ? "" : this._GetLocalizedString(checkListItemresult.IsAccomplished.Value),
                            BooleanValueBool = checkListItemresult.IsAccomplished == null ? "" : checkListItemresult.IsAccomplished.Value.ToString(),
                            BooleanValueCheck = checkListItemresult.IsAccomplished == null ? "" : this._GetLocalizedSymbol(checkListItemresult.IsAccomplished.Value),
                            OrderItemReference = resourceAllocation.OrderItemReference,
                            UserPositionName = orderItem.UserPositionName
                        };

                      
                        
                        // Numeric items hold their value as text in Note. If it parses as a
                        // decimal, it is reformatted with the protocol culture and the
                        // three-placeholder grouping format; otherwise the raw note is kept.
                        if (checkListItemresult.InputType == IndmChecklistItemType.Numeric)
                        {
                            cld.Note = checkListItemresult.Note.TryParseDecimal(out decimal res)
                                ? $"{string.Format(this._protocolCulture, NumericFormatsStringFormat.DecimalGroupSeparatorThreePlaceholders, res)}"
                                : checkListItemresult.Note;
                        }
                        else
                        {
                            cld.Note = checkListItemresult.Note;
                        }
                        
                        r.CheckListItems.Add(cld);
                    }
                }
            }
        }
        
        
       

        /// <summary>
        /// Copies the task's serviced system into a nested SystemDetail and mirrors each field into
        /// the flat System* properties. A task without a system gives a detail whose fields are all
        /// null. CompanyName is the only field copied untrimmed.
        /// </summary>
        private static void _SetSystemDetail(IMyTask myTask, MyTaskReport report)
        {
            report.ServicedSystem = new SystemDetail
            {
                Name = myTask.System?.Name?.Trim(),
                Reference = myTask.System?.Reference?.Trim(),
                SerialNumber = myTask.System?.SerialNumber?.Trim(),
                CompanyName = myTask.System?.CompanyName,
                Street = myTask.System?.Street?.Trim(),
                City = myTask.System?.City?.Trim(),
                PostCode = myTask.System?.PostCode?.Trim(),
                FullAddress = myTask.System?.FullAddress?.Trim()
            };

            report.SystemCompanyName = report.ServicedSystem.CompanyName;
            report.SystemCity = report.ServicedSystem.City;
            report.SystemFullAddress = report.ServicedSystem.FullAddress;
            report.SystemName = report.ServicedSystem.Name;
            report.SystemPostCode = report.ServicedSystem.PostCode;
            report.SystemReference = report.ServicedSystem.Reference;
            report.SystemSerialNumber = report.ServicedSystem.SerialNumber;
            report.SystemStreet = report.ServicedSystem.Street;
        }

        /// <summary>
        /// A task without a contact id leaves BusinessContact and all Contact* fields unset. If the
        /// local lookup misses, one SynchronizeAsync call is made and the lookup is repeated once;
        /// if the contact is still missing, the report has no business contact.
        /// </summary>
        private async Task _SetContactDetail(IMyTask myTask, MyTaskReport report)
        {
            if (myTask.ContactId.IsNullOrEmpty())
            {
                return;
            }

            var contact = await this._contactService.GetContactAsync(myTask.ContactId);

         
            if (contact == null)
            {
                await this._contactService.SynchronizeAsync();

                contact = await this._contactService.GetContactAsync(myTask.ContactId);
            }

            
           
            
            if (contact != null)
            {
                report.BusinessContact = new ContactDetail
                {
                    City = contact.City?.Trim(),
                    Street = contact.Street?.Trim(),
                    PostCode = contact.PostCode?.Trim(),
                    Phone = contact.Phone?.Trim(),
                    Mobile = contact.Mobile?.Trim(),
                    Email = contact.Email?.Trim(),
                    Country = contact.Country?.Trim(),
                    Company = contact.Company?.Trim(),
                    FirstName = contact.FirstName?.Trim(),
                    LastName = contact.LastName?.Trim(),
                    FullName = contact.FullName?.Trim()
                };
                // The flat Contact* properties repeat the trimmed values of BusinessContact.
                report.ContactCity = report.BusinessContact.City;
report.ContactCompany = report.BusinessContact.Company;
report.ContactCountry = report.BusinessContact.Country;
report.ContactEmail = report.BusinessContact.Email;
report.ContactFirstName = report.BusinessContact.FirstName;
report.ContactFullName = report.BusinessContact.FullName;
report.ContactLastName = report.BusinessContact.LastName;
report.ContactMobile = report.BusinessContact.Mobile;

report.ContactPhone = report.BusinessContact.Phone;
report.ContactPostCode = report.BusinessContact.PostCode;
report.ContactStreet = report.BusinessContact.Street;
            }
            
            
        }
        
              
        /// <summary>
        /// False maps to the text of Lbl_BooleanFalse and true to Lbl_BooleanTrue; the localizer
        /// resolves these keys.
        /// </summary>
        private string _GetLocalizedString(bool input)
        {
            return input == false ? this._localizer.GetText("Lbl_BooleanFalse") : this._localizer.GetText("Lbl_BooleanTrue");
        }
        /// <summary>
        /// Same mapping as _GetLocalizedString, but with the symbol label keys, for check-mark
        /// style columns.
        /// </summary>
        private string _GetLocalizedSymbol(bool input)
        {
            return input == false ? this._localizer.GetText("Lbl_BooleanFalseSymbol") : this._localizer.GetText("Lbl_BooleanTrueSymbol");
        }
    }
}
