/*
 * Drives a page that copies a single working time over a range of calendar days. Navigation
 * supplies the working time and its task, and the time zone list is filled with every system zone.
 * The item is then loaded into editable fields: zone, name, note, kind of work, start and end,
 * pause, distance and duration. Every change to times, duration or copy dates rebuilds the
 * range-dependent rules and re-runs validation, which sets IsValid. OK writes the fields back into
 * the item, copies it from CopyStart to CopyEnd through the working time service and navigates
 * back on success.
 */
using ALTEVO.CALLAREL.Client.Attributes;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Range = ALTEVO.CALLAREL.Client.Validations.Range;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CopySingleWorkingTimeViewModel : BaseEditViewModel<WorkingTime>
    {
        /// <summary>
        /// Supplies the optimal start and end used to fill the time fields, reloads expenses, looks
        /// up stored items and performs the copy itself.
        /// </summary>
        IWorkingTimeService _workingTimeService { get; }

        IExpenseService _expenseService { get; }

        private IMyTask _myTask;
        private readonly IMyTaskSettings _myTaskSettings;

        /// <summary>
        /// When set, LoadItemToPropertiesAsync reloads the item's expenses once and then clears the
        /// flag.
        /// </summary>
        bool _reloadExpenses;
        /// <summary>
        /// Makes sure the item's own zone is inserted at the top of TimeZoneInfos and selected only
        /// on the first load, not on later reloads.
        /// </summary>
        bool _isTimeZonesLoaded;
        /// <summary>
        /// Is true only while LoadItemToPropertiesAsync selects the item's zone in code.
        /// </summary>
        bool _isLoadingPropertiesFromItem;
        /// <summary>
        /// Read for the copy-day limit, the work-break rule and whether time zone support is
        /// enabled.
        /// </summary>
        readonly IWorkingTimeSettings _workingTimeSettings;

        #region Properties

        /// <summary>
        /// Start time of day in the selected zone. It is null when the item has no zone selection.
        /// </summary>
        ValidatableObject<TimeSpan?> _startTime = new ValidatableObject<TimeSpan?>();

        /// <summary>
        /// Rejects missing services. MaxAllowedDaysToCopyInfo is built once here from
        /// MaxDaysToMakeCopies and does not follow later setting changes.
        /// </summary>
        public CopySingleWorkingTimeViewModel(ALTEVO.CALLAREL.Client.Services.BaseServices baseServices
                                    , IWorkingTimeService workingTimeService
                                    , IExpenseService expenseService
                                    , IWorkingTimeSettings workingTimeSettings
                                    , IMyTaskSettings myTaskSettings) : base(baseServices)
        {
            Ensure.NotNull(myTaskSettings);
            Ensure.NotNull(workingTimeService);
            Ensure.NotNull(expenseService);

            _workingTimeService = workingTimeService;
            _expenseService = expenseService;
            _myTaskSettings = myTaskSettings;

            _workingTimeSettings = Ensure.NotNull(workingTimeSettings);

            MaxAllowedDaysToCopyInfo = Localizer.GetText("Dlg_MaxDaysToCopy", _workingTimeSettings.MaxDaysToMakeCopies);
        }

        #region StartDate

        private DateTime _startDate;
        /// <summary>
        /// Calendar day of the working time in the selected zone. The end is also placed on this
        /// day when the item is rebuilt.
        /// </summary>
        public DateTime StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        #endregion StartDate

        #region StartTime
        public ValidatableObject<TimeSpan?> StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        #endregion StartTime

        #region EndTime

        ValidatableObject<TimeSpan?> _endTime = new ValidatableObject<TimeSpan?>();

        public ValidatableObject<TimeSpan?> EndTime
        {
            get => _endTime;
            set => SetProperty(ref _endTime, value);
        }

        #endregion EndTime

        #region StartEndTimeValidationMessage

        private string _startEndTimeValidationMessage;
        public string StartEndTimeValidationMessage
        {
            get => _startEndTimeValidationMessage;
            set => SetProperty(ref _startEndTimeValidationMessage, value);
        }

        #endregion StartEndTimeValidationMessage

        #region StartDateValidationMessage

        private string _startDateValidationMessage;
        public string StartDateValidationMessage
        {
            get => _startDateValidationMessage;
            set => SetProperty(ref _startDateValidationMessage, value);
        }

        #endregion StartDateValidationMessage

        #region MaxPauseTime

        /// <summary>
        /// Largest pause in whole minutes. With both times set it is the span from start to end, so
        /// 08:00 to 12:30 gives 270. With no end it is the span from start to the end of StartDate.
        /// Negative spans and a missing start give 0.
        /// </summary>
        public decimal MaxPauseTime
        {
            get
            {
                if (StartTime.Value.HasValue)
                {
                    if (EndTime.Value.HasValue)
                    {
                        var pauseDuration = EndTime.Value.Value - StartTime.Value.Value;
                        var pauseDurationInMinutes = Math.Floor(pauseDuration.TotalMinutes);

                        if (pauseDurationInMinutes >= 0)
                            return Convert.ToDecimal(pauseDurationInMinutes);
                        return 0;
                    }
                    else
                    {
                        var pauseDuration = StartDate.EndOfDay().TimeOfDay - StartTime.Value.Value;
                        var pauseDurationInMinutes = Math.Floor(pauseDuration.TotalMinutes);

                        if (pauseDurationInMinutes >= 0)
                            return Convert.ToDecimal(pauseDurationInMinutes);
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion MaxPauseTime

        /// <summary>
        /// Longest duration the user may enter: the rest of the day after the start, or 23:59 when
        /// no start is set.
        /// </summary>
        public TimeSpan MaxDuration => StartTime.Value.HasValue ? StartDate.EndOfDay().TimeOfDay - StartTime.Value.Value : new TimeSpan(23, 59, 0);

        #region SelectedKindOfWork

        private IndmKindOfWork _selectedKindOfWork;
        /// <summary>
        /// IsTraveling and IsWorkBreakVisible both depend on the kind of work, so both are raised
        /// after each assignment.
        /// </summary>
        public IndmKindOfWork SelectedKindOfWork
        {
            get => _selectedKindOfWork;
            set
            {
                SetProperty(ref _selectedKindOfWork, value);
                RaisePropertyChanged(nameof(IsTraveling));
                RaisePropertyChanged(nameof(IsWorkBreakVisible));
            }
        }

        #endregion SelectedKindOfWork

        /// <summary>
        /// Returns every value of the enum, ordered by GetKindOfWorkOrder. A new list is built on
        /// each read.
        /// </summary>
        public List<IndmKindOfWork> KindsOfWork
        {
            get
            {

                return ((IndmKindOfWork[])Enum.GetValues(typeof(IndmKindOfWork)))
                    .ToList()
                    .OrderBy(x => x.GetKindOfWorkOrder())
                    .ToList();
            }
        }

        #region PauseTme

        ValidatableObject<decimal?> _pauseTime = new ValidatableObject<decimal?>();
        public ValidatableObject<decimal?> PauseTime
        {
            get => _pauseTime;
            set => SetProperty(ref _pauseTime, value);
        }

        #endregion  PauseTime

        #region StringPauseTime

        private string _stringPauseTime;
        /// <summary>
        /// Text box mirror of PauseTime. Null clears the pause. Text that does not parse in the
        /// current culture also sets it to null, so validation sees an empty value rather than
        /// stale input. PauseTime is only assigned when the parsed value differs from it.
        /// </summary>
        public string StringPauseTime
        {
            get => _stringPauseTime;
            set => SetProperty(ref _stringPauseTime, value, () =>
            {
                decimal? parsedValue;

                if (value == null)
                {
                    PauseTime.Value = null;
                    return;
                }

                if (decimal.TryParse(value, System.Globalization.NumberStyles.Any, Localizer.CurrentCulture, out decimal result))
                    parsedValue = result;
                else
                    parsedValue = null;

                if (PauseTime.Value != parsedValue)
                    PauseTime.Value = parsedValue;
            });
        }

        #endregion StringPauseTime

        #region DistanceTraveled

        private ValidatableObject<decimal?> _distanceTraveled = new ValidatableObject<decimal?>();
        public ValidatableObject<decimal?> DistanceTraveled
        {
            get => _distanceTraveled;
            set => SetProperty(ref _distanceTraveled, value);
        }

        #endregion  DistanceTraveled

        #region StringDistanceTraveled

        private string _stringDistanceTraveled;
        /// <summary>
        /// Text mirror of DistanceTraveled, parsed the same way as StringPauseTime: null or
        /// unparseable text gives null, and the value is only assigned when it changes.
        /// </summary>
        public string StringDistanceTraveled
        {
            get => _stringDistanceTraveled;
            set => SetProperty(ref _stringDistanceTraveled, value, () =>
            {
                decimal? parsedValue;

                if (value == null)
                {
                    DistanceTraveled.Value = null;
                    return;
                }

                if (decimal.TryParse(value, System.Globalization.NumberStyles.Any, Localizer.CurrentCulture, out decimal result))
                    parsedValue = result;
                else
                    parsedValue = null;

                if (DistanceTraveled.Value != parsedValue)
                    DistanceTraveled.Value = parsedValue;
            });
        }

        #endregion StringDistanceTraveled

        /// <summary>
        /// Only Departure and Arrival count as travel. They enable the distance field and keep the
        /// driver flag in UpdateItemFromPropertiesAsync.
        /// </summary>
        public bool IsTraveling => SelectedKindOfWork == IndmKindOfWork.Departure
            || SelectedKindOfWork == IndmKindOfWork.Arrival;

        /// <summary>
        /// Hidden when no task is loaded. A non-service task always allows a break. A service task
        /// allows one only if IsWorkBreakAllowed is set, because &amp;&amp; binds before ||. In
        /// either case it is hidden when the kind is already Break.
        /// </summary>
        public bool IsWorkBreakVisible
        {
            get
            {
                if (_myTask != null)
                {
                    var showbreak = _workingTimeSettings.IsWorkBreakAllowed && _myTask.IsService || !_myTask.IsService;
                    return showbreak && SelectedKindOfWork != IndmKindOfWork.Break;
                }
                return false;
            }
        }

        #region TotalExpenses

        /// <summary>
        /// Returns zero with no currency when there are no expenses, and a separate message when
        /// they span more than one currency. Otherwise it sums the prices of the single currency
        /// with two decimals in the current culture and appends that currency's id.
        /// </summary>
        public string TotalExpenses
        {
            get
            {
                if (Item?.Expenses?.Any() != true)
                    return Localizer.GetText("Lbl_TotalExpenses", 0, "");

                var expeneseCurriencGroup = Item.Expenses
                    .GroupBy(x => x.CurrencyId)
                    .ToList();

                if (expeneseCurriencGroup.Count != 1)
                    return Localizer.GetText("Lbl_MoreExpensesInDifferentCurrencies");

                return Localizer.GetText("Lbl_TotalExpenses",
                    expeneseCurriencGroup[0].Sum(x => x.Price)?.ToString("N2", Localizer.CurrentCulture) ?? string.Empty,
                    expeneseCurriencGroup[0].First().CurrencyId);
            }
        }

        #endregion

        #region Name

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        #endregion Name

        #region Note

        private string _note;
        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        #endregion

        #region DurationString

        private ValidatableObject<string> _durationString = new ValidatableObject<string>();
        public ValidatableObject<string> DurationString
        {
            get => _durationString;
            set => SetProperty(ref _durationString, value);
        }
        #endregion

        #region IsTimezoneSupportVisible

        private bool _isTimezoneSupportVisible;
        public bool IsTimezoneSupportVisible
        {
            get => _isTimezoneSupportVisible;
            set => SetProperty(ref _isTimezoneSupportVisible, value);
        }
        #endregion

        #region IsTimezoneSupportEnabled

        public bool IsTimezoneSupportEnabled => _workingTimeSettings.IsTimezoneSupportEnabled;
        #endregion

        #region  SelectedTimeZone

        private ValidatableObject<ITimeZoneInfoExt> _selectedTimeZoneInfo = new ValidatableObject<ITimeZoneInfoExt>();
        public ValidatableObject<ITimeZoneInfoExt> SelectedTimeZoneInfo
        {
            get => _selectedTimeZoneInfo;
            set => SetProperty(ref _selectedTimeZoneInfo, value);
        }
        #endregion

        private ObservableCollectionExt<ITimeZoneInfoExt> _timeZoneInfos = new ObservableCollectionExt<ITimeZoneInfoExt>();
        public ObservableCollectionExt<ITimeZoneInfoExt> TimeZoneInfos
        {
            get => _timeZoneInfos;
            set => SetProperty(ref _timeZoneInfos, value);
        }

        /// <summary>
        /// Needs both the task setting and an editable item. A null item yields false.
        /// </summary>
        public bool CanChangeIsBillableFlag => _myTaskSettings.CanChangeIsBillableFlag && Item?.IsEditable == true;

        //COPY
        #region CopyStart

        private DateTime? _copyStart;
        /// <summary>
        /// Mandatory page parameter. Each assignment recomputes CopyEndMaximum, may pull CopyEnd
        /// into range, and re-runs validation.
        /// </summary>
        [ViewParameterAttribute]
        [PageParameterAttribute(mandatory: true)]
        public DateTime? CopyStart
        {
            get { return _copyStart; }
            set
            {
                SetProperty(ref _copyStart, value);

                _SetCopyEndMaximum(value);

                RaisePropertyChanged(nameof(IsCopyStartDateValueNull));

                ValidateItemCommand.Execute();
            }
        }

        public bool IsCopyStartDateValueNull => !CopyStart.HasValue;

        #endregion CopyStart

        #region CopyEnd

        /// <summary>
        /// Values beyond CopyEndMaximum are replaced by it. When the maximum is null the comparison
        /// is false, so the value is kept as given.
        /// </summary>
        private DateTime? _copyEnd;
        [ViewParameter]
        [PageParameter(mandatory: true)]
        public DateTime? CopyEnd
        {
            get { return _copyEnd; }
            set
            {
                SetProperty(ref _copyEnd, (value > CopyEndMaximum) ? CopyEndMaximum : value);

                RaisePropertyChanged(nameof(IsCopyEndDateValueNull));

                ValidateItemCommand.Execute();
            }
        }

        public bool IsCopyEndDateValueNull => !CopyEnd.HasValue;

        #endregion CopyEnd

        #region MaxAllowedDaysToCopyInfo

        /// <summary>
        /// Localized hint that shows the configured maximum number of copy days. It is set once in
        /// the constructor.
        /// </summary>
        public string MaxAllowedDaysToCopyInfo { get; set; }

        #endregion MaxAllowedDaysToCopyInfo

        #region CopyEndMaximum

        /// <summary>
        /// Last day that CopyEnd may take. It is recomputed from CopyStart and is null while no
        /// start is chosen.
        /// </summary>
        private DateTime? _copyEndMaximum;
        public DateTime? CopyEndMaximum
        {
            get { return _copyEndMaximum; }
            set
            {
                SetProperty(ref _copyEndMaximum, value);
            }
        }

        #endregion CopyEndMaximum

        #endregion Properties

        #region Commands

        #region OnTimesChangedCommand
        DelegateCommand _onTimesChangedCommand;

        /// <summary>
        /// Created on first use and reused afterwards, like the other commands here.
        /// </summary>
        public DelegateCommand OnTimesChangedCommand
            => _onTimesChangedCommand ?? (_onTimesChangedCommand = new DelegateCommand(() => _OnTimesChangedCommandExecute()));

        #endregion OnTimesChangedCommand

        #region HandleDurationChangeCommand

        DelegateCommand _handleDurationChangeCommand;

        public DelegateCommand HandleDurationChangeCommand
            => _handleDurationChangeCommand ?? (_handleDurationChangeCommand = new DelegateCommand(() => _HandleDurationChangeCommandExecute()));

        #endregion HandleDurationChangeCommand

        #region OkCommand

        DelegateCommand _okCommand;
        /// <summary>
        /// Enabled only while IsValid is true, and re-queried whenever IsValid changes. IsValid
        /// requires both copy dates, so CopyStart.Value and CopyEnd.Value are set when this runs.
        /// </summary>
        public DelegateCommand OkCommand =>
            _okCommand ?? (_okCommand = new DelegateCommand(async () => await OkCommandExecute(), () => IsValid).ObservesProperty(() => IsValid));

        /// <summary>
        /// The busy state is cleared before the result is shown or navigation happens, on both
        /// paths. Leaving is marked to ignore changes because the item is altered in memory only to
        /// feed the copy call.
        /// </summary>
        private async Task OkCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_Copying"));
            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;

            // Writes the edited fields into Item, so the copy uses what is on screen rather than
            // the loaded values.
            await UpdateItemFromPropertiesAsync();

            var copyWorkingTimeParams = new CopyWorkingTimeParams()
            {
                CopyStartDate = CopyStart.Value,
                CopyEndDate = CopyEnd.Value,
                TargetResourceAllocationIds = new List<string> { Item.ResourceAllocationId }
            };

            // The first element of the returned tuple is the FluentResults result. A failure is
            // shown and the page stays open.
            var result = await _workingTimeService.CopyWorkingTimes(new List<WorkingTime> { Item }, copyWorkingTimeParams);
            
            SetIsNotBusy();
            
            if (result.Item1.IsFailed)
            {
                await ShowResultAsync(result.Item1);
            }
            else
            {
                await NavigationService.NavigateBackAsync();
            }
        }

        #endregion OkCommand

        #region CancelCommand

        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await CancelCommandExecute()));

        /// <summary>
        /// Logs the command, then leaves without the unsaved-changes handling, because nothing here
        /// is stored.
        /// </summary>
        private async Task CancelCommandExecute()
        {
            Logger.LogActivity(Logging.Abstractions.AnalyticsName.Command, $"{this.GetType().Name} - Cancel");

            OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;

            await NavigationService.NavigateBackAsync();
        }

        #endregion CancelCommand

        /// <summary>
        /// Drops seconds from both times, so 09:15:42 becomes 09:15. The pause and duration rules
        /// are then rebuilt, because their upper bounds are read from the times when the rules are
        /// created. The duration text and the validation follow.
        /// </summary>
        private void _OnTimesChangedCommandExecute()
        {
            if (StartTime.Value.HasValue)
            {
                StartTime.Value = new TimeSpan(StartTime.Value.Value.Hours, StartTime.Value.Value.Minutes, 0);
            }

            if (EndTime.Value.HasValue)
            {
                EndTime.Value = new TimeSpan(EndTime.Value.Value.Hours, EndTime.Value.Value.Minutes, 0);
            }

            RaisePropertyChanged(nameof(MaxPauseTime));

            _AddPauseTimeValidation();
            _AddDurationStringValidations();

            _SetDuration();

            ValidateItemCommand.Execute();
        }

        /// <summary>
        /// Empty input is replaced by a zero duration before validating. A valid duration that fits
        /// in MaxDuration moves the end time from the start: 2 h 30 m from 09:00 gives an end of
        /// 11:30. Without a start time nothing changes.
        /// </summary>
        private void _HandleDurationChangeCommandExecute()
        {
            if (DurationString.Value.IsNullOrEmpty())
            {
                _durationString.Value = TimeSpan.Zero.ToHoursAndMinutesString("h", "m");
            }

            DurationString.Validate();

            if (DurationString.IsValid)
            {
                var durationTimeSpan = DurationString.Value.ToDurationTimeSpan();

                if (durationTimeSpan <= MaxDuration)
                {
                    if (StartTime.Value.HasValue)
                    {
                        EndTime.Value = StartTime.Value.Value + durationTimeSpan;
                        ValidateItemCommand.Execute();
                    }
                }
            }
        }

        #endregion Commands

        /// <summary>
        /// Clearing CopyStart through its setter also clears CopyEnd and CopyEndMaximum, so each
        /// visit starts with no copy range. Without usable parameters and with no item already
        /// present, the bad-navigation handler runs.
        /// </summary>
        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            var navigationParams = NavigationService.GetParameterValue<WorkingTimeParams>(parameters);

            CopyStart = null;

            if (navigationParams != null && navigationParams.WorkingTime != null)
            {
                Item = navigationParams.WorkingTime;
                _myTask = navigationParams.MyTask;

                // Prepare timezone list
                var allTimeZones = TimeZoneInfo.GetSystemTimeZones()
                    .Select(x => new TimeZoneInfoExt(x))
                    .ToList();

                // Replaces the list with all system zones. LoadItemToPropertiesAsync later puts
                // the item's own zone in front of them.
                TimeZoneInfos.Reset(allTimeZones);
            }
            else if (Item == null)
            {
                await HandleBadNavigationParamsAsync();
            }
        }

        /// <summary>
        /// Copies Item into the page fields, starting with the zone because the date and time
        /// fields are converted into it.
        /// </summary>
        protected override async Task LoadItemToPropertiesAsync()
        {
            if (Item == null) return;

            ITimeZoneInfoExt timeZone;

            // With zone support disabled, the zone is shown only when the item's start offset
            // differs from the local offset at that instant. For example, a +05:00 start on a
            // +01:00 device is shown.
            if (!_workingTimeSettings.IsTimezoneSupportEnabled)
                IsTimezoneSupportVisible = Item.Start.HasValue && Item.Start.Value.Offset != TimeZoneInfo.Local.GetUtcOffset(Item.Start ?? DateTimeOffset.Now);
            else
                IsTimezoneSupportVisible = true;

            TimeSpan? offset = Item.Start?.Offset;

            if (offset.HasValue)
            {
                // A fixed-offset zone labelled as the original zone. It has no daylight-saving
                // rules, so the stored offset is kept exactly.
                var customTimeZoneInfo = TimeZoneInfo.CreateCustomTimeZone("custom", offset.Value, Localizer.GetText("Lbl_OriginalTimeZone"), Localizer.GetText("Lbl_OriginalTimeZone"));

                timeZone = new TimeZoneInfoExt(customTimeZoneInfo);
            }
            else
            {
                // Without a stored start, the task's zone is used, and failing that the device
                // zone.
                timeZone = _myTask?.TimeZone ?? new TimeZoneInfoExt(TimeZoneInfo.Local);
            }

            if (!_isTimeZonesLoaded)
            {
                _isTimeZonesLoaded = true;

                // try to find an existing instance in list
                var existingTimeZoneInfo = TimeZoneInfos.FirstOrDefault(x => x.ZoneInfo.Id == timeZone.ZoneInfo.Id);

                // remove it
                if (existingTimeZoneInfo != null)
                {
                    TimeZoneInfos.Remove(existingTimeZoneInfo);
                }

                // insert original / custom / MyTask.TimeZone
                TimeZoneInfos.Insert(0, timeZone);

                _isLoadingPropertiesFromItem = true;
                // The selection is cleared first and then set to the item's zone, inside the
                // _isLoadingPropertiesFromItem window.
                SelectedTimeZoneInfo.Value = null;
                SelectedTimeZoneInfo.Value = timeZone;
                _isLoadingPropertiesFromItem = false;
            }

            Name = Item.Name;
            Note = Item.Note;

            SelectedKindOfWork = Item.KindOfWork;

            await _UpdateDateTimeProperties();

            PauseTime.Value = Item.PauseTime;
            // The text fields are only filled when a value exists, so a null pause or distance
            // leaves the previous text untouched.
            if (PauseTime.Value.HasValue) StringPauseTime = string.Format(Localizer.CurrentCulture, NumericFormatsStringFormat.GeneralInteger, PauseTime.Value);

            DistanceTraveled.Value = Item.DistanceTraveled;
            if (DistanceTraveled.Value.HasValue) StringDistanceTraveled = string.Format(Localizer.CurrentCulture, NumericFormatsStringFormat.GeneralNumber, DistanceTraveled.Value);

            if (_reloadExpenses)
            {
                await _workingTimeService.ReloadExpenses(Item);
                _reloadExpenses = false;
            }

            // Expenses may have been reloaded above, so the total is refreshed before the duration
            // text is recomputed.
            RaisePropertyChanged(nameof(TotalExpenses));
            _SetDuration();
        }

        /// <summary>
        /// Splits the service's optimal start, converted into the selected zone, into StartDate and
        /// StartTime. The end is then computed from that date and time and converted the same way.
        /// With no zone selected the page falls back to today with no times.
        /// </summary>
        private async Task _UpdateDateTimeProperties()
        {
            if (Item == null) return;

            if (SelectedTimeZoneInfo.Value != null)
            {
                var startDateTimeOffset = await _workingTimeService.GetOptimalStartAsync(Item);

                startDateTimeOffset = TimeZoneInfo.ConvertTime(startDateTimeOffset, SelectedTimeZoneInfo.Value.ZoneInfo);

                StartDate = startDateTimeOffset.Date;

                StartTime.Value = startDateTimeOffset.TimeOfDay;

                // Uses the StartDate and StartTime just set, so the end is derived from the
                // converted start.
                var endDateTimeOffset = _workingTimeService.GetOptimalEnd(Item, StartDate, StartTime.Value);

                if (endDateTimeOffset.HasValue)
                {
                    endDateTimeOffset = TimeZoneInfo.ConvertTime(endDateTimeOffset.Value, SelectedTimeZoneInfo.Value.ZoneInfo);

                    EndTime.Value = endDateTimeOffset.Value.TimeOfDay;
                }
                else
                {
                    EndTime.Value = null;
                }
            }
            else
            {
                StartDate = DateTime.Today;
                StartTime.Value = null;
                EndTime.Value = null;
            }
        }

        /// <summary>
        /// Rebuilds Start and End from StartDate plus each time, using the offset the selected zone
        /// has on StartDate, with the device zone as fallback. An 08:00 start in a zone at +02:00
        /// that day becomes 08:00 +02:00. Both values are floored to the minute, and the end always
        /// falls on the start's day.
        /// </summary>
        protected override Task UpdateItemFromPropertiesAsync()
        {
            if (Item == null) return Task.CompletedTask;

            Item.Name = Name;
            Item.Note = Note;
            Item.KindOfWork = SelectedKindOfWork;

            var selectedTimeZone = (SelectedTimeZoneInfo.Value?.ZoneInfo ?? TimeZoneInfo.Local);

            Item.Start = null;
            Item.End = null;

            DateTimeOffset? start = StartTime.Value.HasValue ?
                new DateTimeOffset(StartDate.Year, StartDate.Month, StartDate.Day, StartTime.Value.Value.Hours, StartTime.Value.Value.Minutes, StartTime.Value.Value.Seconds, selectedTimeZone.GetUtcOffset(StartDate)) : (DateTimeOffset?)null;
            Item.Start = start.Floor(DateTimeResolution.Minute);

            DateTimeOffset? end = EndTime.Value.HasValue ?
                new DateTimeOffset(StartDate.Year, StartDate.Month, StartDate.Day, EndTime.Value.Value.Hours, EndTime.Value.Value.Minutes, EndTime.Value.Value.Seconds, selectedTimeZone.GetUtcOffset(StartDate)) : (DateTimeOffset?)null;
            Item.End = end?.Floor(DateTimeResolution.Minute);

            Item.PauseTime = PauseTime.Value;

            // Distance is kept only for travel kinds, and the driver flag is cleared for any other
            // kind.
            Item.DistanceTraveled = IsTraveling ? DistanceTraveled.Value : null;

            Item.IsDriver = IsTraveling && Item.IsDriver;

            return Task.CompletedTask;
        }


        /// <summary>
        /// Nothing is stored here. The only persistence is the copy call in OkCommandExecute.
        /// </summary>
        protected override Task<bool> SaveItemAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// TotalExpenses and CanChangeIsBillableFlag read Item directly, so they must be raised
        /// when the item changes.
        /// </summary>
        protected override void RaiseOnItemPropertyChanged()
        {
            base.RaiseOnItemPropertyChanged();

            RaisePropertyChanged(nameof(TotalExpenses));
            RaisePropertyChanged(nameof(CanChangeIsBillableFlag));
        }

        /// <summary>
        /// Distance must be zero or more and must also pass IsInAzureRangeRule. The pause, duration
        /// and zone rules come from their own builders, which are reused when the times change.
        /// </summary>
        protected override void AddValidations()
        {
            _AddPauseTimeValidation();

            DistanceTraveled.Validations.Add(new IsInRangeRule<decimal?>(0m, decimal.MaxValue, Range.Closed) { ValidationMessage = Localizer.GetText("Vld_WorkingTimeDistanceGreateThanZero") });

            DistanceTraveled.Validations.Add(new IsInAzureRangeRule<decimal?> { ValidationMessage = Localizer.GetText("Vld_NumericValueOutOfRange") });

            _AddDurationStringValidations();
            _AddTimezoneValidation();
        }

        /// <summary>
        /// Each validator runs on its own line, so every field updates its message even when an
        /// earlier one fails. IsValid is the conjunction of all six results.
        /// </summary>
        protected override Task ValidateItemCommandExecuteAsync()
        {
            var isPauseTimeValid = _pauseTime.Validate();

            var isDistanceTraveledValid = _distanceTraveled.Validate();

            var isStartEndDateValid = _ValidateCopyStartDate();
            var isStartEndTimeValid = _ValidateStartEndTime();

            var isDurationStringValid = _durationString.Validate();

            var isSelectedTimeZoneInfoValid = SelectedTimeZoneInfo.Validate();

            IsValid = isStartEndDateValid && isPauseTimeValid && isDistanceTraveledValid && isStartEndTimeValid && isDurationStringValid && isSelectedTimeZoneInfoValid;

            return Task.CompletedTask;
        }

        /// <summary>
        /// A zone is required only when zone support is enabled. Clearing first keeps repeated
        /// calls from stacking duplicate rules.
        /// </summary>
        private void _AddTimezoneValidation()
        {
            SelectedTimeZoneInfo.Validations.Clear();

            if (_workingTimeSettings.IsTimezoneSupportEnabled)
                SelectedTimeZoneInfo.Validations.Add(new IsNotNullOrEmptyRule<ITimeZoneInfoExt>
                {
                    ValidationMessage = Localizer.GetText("Vld_TimezoneMustBeSelected")
                });
        }

        /// <summary>
        /// Allows 0 through MaxPauseTime inclusive. The bound is captured now, so this must be
        /// called again whenever the times change.
        /// </summary>
        private void _AddPauseTimeValidation()
        {
            _pauseTime.Validations.Clear();
            _pauseTime.Validations.Add(new IsInRangeRule<decimal?>(0m, MaxPauseTime, Range.Closed) { ValidationMessage = Localizer.GetText("Vld_WorkingTimePauseAllowedRange", 0, MaxPauseTime) });
        }

        /// <summary>
        /// Captures MaxDuration at call time. With a start of 22:00, a duration longer than the
        /// rest of the day is rejected.
        /// </summary>
        private void _AddDurationStringValidations()
        {
            DurationString.Validations.Clear();

            var currentMaxDuration = MaxDuration;

            DurationString.Validations.Add(new IsDurationRule
            {
                ValidationMessage = Localizer.GetText("Vld_DurationNotValid")
            });

            DurationString.Validations.Add(new IsDurationShorterRule(currentMaxDuration)
            {
                ValidationMessage = Localizer.GetText("Vld_DurationIsNotShorterThan", currentMaxDuration.ToHoursAndMinutesString("h", "m"))
            });
        }

        /// <summary>
        /// Both copy dates are required. The message is cleared again once both are set.
        /// </summary>
        private bool _ValidateCopyStartDate()
        {
            if (!CopyStart.HasValue || !CopyEnd.HasValue)
            {
                StartDateValidationMessage = Localizer.GetText("Vld_FieldIsRequired");
                return false;
            }
            else
            {
                StartDateValidationMessage = string.Empty;
                return true;
            }
            
        }

        /// <summary>
        /// Three outcomes: an end without a start flags the start, and an end earlier than the
        /// start flags the end. Anything else, including equal times or no times at all, passes.
        /// The value of block records which step threw, for the log entry.
        /// </summary>
        private bool _ValidateStartEndTime()
        {
            int block = 0;

            try
            {
                if (StartTime.Value == null && EndTime.Value != null)
                {
                    block = 1;

                    StartTime.IsValid = false;
                    EndTime.IsValid = true;

                    StartEndTimeValidationMessage = Localizer.GetText("Vld_WorkingTimeStartIsEmpty");

                    return false;
                }

                if (StartTime.Value != null && EndTime.Value != null)
                {
                    block = 2;
                    // Both times are placed on StartDate so they compare on the same day.
                    var startDateTimeOffset = StartTime.Value.ToCurrentDateTimeOffset(StartDate);

                    block = 3;
                    var endDateTimeOffset = EndTime.Value.ToCurrentDateTimeOffset(StartDate);

                    if (startDateTimeOffset > endDateTimeOffset)
                    {
                        StartTime.IsValid = true;
                        EndTime.IsValid = false;

                        StartEndTimeValidationMessage = Localizer.GetText("Vld_WorkingTimeEndIsLowerThanStart");

                        return false;
                    }
                }

                block = 4;

                StartTime.IsValid = true;
                EndTime.IsValid = true;
                StartEndTimeValidationMessage = null;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(Logging.Abstractions.AnalyticsName.Error, $"{nameof(WorkingTimeEditViewModel)}.{nameof(_ValidateStartEndTime)}() - block=<{block}>, StartDate=<{StartDate}>, StartTime=<{StartTime}>, EndTime=<{EndTime}>", ex);
            }

            // After an exception both fields are marked invalid but no message is shown, and the
            // result is false.
            StartTime.IsValid = false;
            EndTime.IsValid = false;
            StartEndTimeValidationMessage = null;

            return false;
        }

        /// <summary>
        /// True only when the end is empty on screen while the stored copy of the item still has
        /// one. An item missing from the store gives false.
        /// </summary>
        private async Task<bool> IsEndTimeDeleted()
        {
            var repoItem = await _workingTimeService.GetWorkingTimeAsync(Item.Id);

            if (repoItem == null)
                return false;

            return EndTime.Value == null && repoItem.End != null;
        }

        #region Copy

        /// <summary>
        /// A null start clears both CopyEnd and CopyEndMaximum. Otherwise the range spans
        /// MaxDaysToMakeCopies calendar days including the start, with 0 or less meaning the start
        /// day only. With 7 days and a start on the 1st, the maximum is the 7th.
        /// </summary>
        void _SetCopyEndMaximum(DateTime? start)
        {
            if (start == null)
            {
                CopyEnd = null;
                CopyEndMaximum = null;
                return;
            }

            int calendarDaySpan = 0; // 0 => 1 day

            // MaxDaysToMakeCopies of 0 or less keeps the span at 0, so the copy covers the start
            // day only.
            if (_workingTimeSettings.MaxDaysToMakeCopies > 0)
            {
                calendarDaySpan = _workingTimeSettings.MaxDaysToMakeCopies - 1;
            }

            // CopyEndMaximum is moved first, so an end before the new start is pulled up to the
            // start against the new maximum, and the clamp below runs against it too.
            CopyEndMaximum = start.Value.AddDays(calendarDaySpan);

            if (CopyEnd != null && CopyEnd < CopyStart)
            {
                CopyEnd = CopyStart;
            }

            if (CopyEnd > CopyEndMaximum)
            {
                CopyEnd = CopyEndMaximum;
            }

            // Tells listeners that the end date's minimum and maximum have changed.
            EventAggr.GetEvent<SetEndDateMinAndMax>().Publish();
        }

        #endregion Copy

        /// <summary>
        /// Shows end minus start, or zero when either time is missing. For example, 08:00 to 16:45
        /// gives 8 h 45 m.
        /// </summary>
        void _SetDuration()
        {
            var newDuration = TimeSpan.Zero;

            if (StartTime.Value.HasValue && EndTime.Value.HasValue)
            {
                newDuration = EndTime.Value.Value - StartTime.Value.Value;
            }

            DurationString.Value = newDuration.ToHoursAndMinutesString("h", "m");
        }
    }
}
