/*
 * Drives the edit screen for one working-time record. The record and its task arrive as navigation
 * parameters, and the record's offset-based start and end are split into a date, two times of day
 * and a selected time zone. On save they are rebuilt into offsets. Start, end and duration text
 * are kept in step: changing a time rewrites the duration, and a valid duration moves the end
 * forward from the start. Validation rules whose limits depend on the times are rebuilt when the
 * times change, and overlap checks go through the working-time service.
 * _isLoadingPropertiesFromItem keeps the time-zone handler idle while loading sets the selection.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using Syncfusion.DataSource.Extensions;
using Range = ALTEVO.CALLAREL.Client.Validations.Range;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    /// <summary>
    /// Fills the load, update, validate and save overrides of BaseEditViewModel&lt;WorkingTime&gt;
    /// for the WorkingTime held in Item.
    /// </summary>
    public class WorkingTimeEditViewModel : BaseEditViewModel<WorkingTime>
    {
        #region Private Members
        private IWorkingTimeService _workingTimeService { get; }
        private IExpenseService _expenseService { get; }
        /// <summary>
        /// Task passed with the record; null until navigation supplies one. It feeds
        /// IsWorkBreakVisible and the default time zone, and it receives the zone the user picks.
        /// </summary>
        private IMyTask _myTask;
        private readonly IMyTaskSettings _myTaskSettings;
        /// <summary>
        /// Set before opening the expense list so the next load reloads the item's expenses through
        /// the service; cleared after that reload.
        /// </summary>
        private bool _reloadExpenses = false;
        /// <summary>
        /// Makes the zone list entry and the initial selection happen only on the first load, so
        /// later loads keep the zone the user picked.
        /// </summary>
        private bool _isTimeZonesLoaded = false;
        private readonly IWorkingTimeSettings _workingTimeSettings; 
        #endregion
        #region EditViewModel Members
        public WorkingTimeEditViewModel(BaseServices baseServices,
                                        IWorkingTimeService workingTimeService,
                                        IExpenseService expenseService,
                                        IWorkingTimeSettings workingTimeSettings,
                                        IMyTaskSettings myTaskSettings              )
            : base(baseServices)
        {
            Ensure.NotNull(myTaskSettings, nameof(myTaskSettings));
            Ensure.NotNull(workingTimeService, nameof(workingTimeService));
            Ensure.NotNull(expenseService, nameof(expenseService));

            _workingTimeService = workingTimeService;
            _expenseService = expenseService;
            _myTaskSettings = myTaskSettings;
            // Ensure.NotNull returns its argument here, so the check and the assignment are one
            // step.
            _workingTimeSettings = Ensure.NotNull(workingTimeSettings, nameof(workingTimeSettings));
        }
        #endregion

        #region DateTime Properties
        DateTime _startDate;
        public DateTime StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        ValidatableObject<TimeSpan?> _startTime = new ValidatableObject<TimeSpan?>();
        public ValidatableObject<TimeSpan?> StartTime
        {
            get => _startTime;
            set => SetProperty(ref _startTime, value);
        }

        ValidatableObject<TimeSpan?> _endTime = new ValidatableObject<TimeSpan?>();
        public ValidatableObject<TimeSpan?> EndTime
        {
            get => _endTime;
            set => SetProperty(ref _endTime, value);
        }

        string _startEndTimeValidationMessage;
        public string StartEndTimeValidationMessage
        {
            get => _startEndTimeValidationMessage;
            set => SetProperty(ref _startEndTimeValidationMessage, value);
        }

        /// <summary>
        /// Upper bound, in whole minutes, for the pause. It is zero without a start. With an end it
        /// is end minus start, floored; for example 08:00–09:45 gives 105. Negative spans are
        /// clamped to zero.
        /// </summary>
        public decimal MaxPauseTime
        {
            get
            {
                if (StartTime.Value == null)
                {
                    return decimal.Zero;
                }
                else if (EndTime.Value != null)
                {
                    double duration = Math.Floor((EndTime.Value.Value - StartTime.Value.Value).TotalMinutes);
                    return duration < 0 ? decimal.Zero : Convert.ToDecimal(duration);
                }
                else
                {
                    // Without an end, the span runs from the start to the end of StartDate's day
                    // as given by EndOfDay.
                    double duration = Math.Floor((StartDate.EndOfDay().TimeOfDay - StartTime.Value.Value).TotalMinutes);
                    return duration < 0 ? decimal.Zero : Convert.ToDecimal(duration);
                }
            }
        }

        /// <summary>
        /// Longest duration that keeps the end on the same day as the start; 23:59 when no start is
        /// set yet.
        /// </summary>
        public TimeSpan MaxDuration
        {
            get
            {
                if (StartTime.Value != null)
                {
                    return StartDate.EndOfDay().TimeOfDay - StartTime.Value.Value;
                }
                else
                    return new TimeSpan(23, 59, 0);
            }
        }

        IndmKindOfWork _selectedKindOfWork;
        public IndmKindOfWork SelectedKindOfWork
        {
            get => _selectedKindOfWork;
            set
            {
                // Both dependent flags are computed from the kind of work, so bound views must be
                // told they changed.
                SetProperty(ref _selectedKindOfWork, value);
                RaisePropertyChanged(nameof(IsTraveling));
                RaisePropertyChanged(nameof(IsWorkBreakVisible));
            }
        }

        /// <summary>
        /// Every enum value, sorted by GetKindOfWorkOrder; a new list is built on each read.
        /// </summary>
        public List<IndmKindOfWork> KindsOfWork => ((IndmKindOfWork[])Enum.GetValues(typeof(IndmKindOfWork)))
                                                                        .ToList()
                                                                        .OrderBy(x => x.GetKindOfWorkOrder()).ToList();

        ValidatableObject<decimal?> _pauseTime = new ValidatableObject<decimal?>();
        public ValidatableObject<decimal?> PauseTime
        {
            get => _pauseTime;
            set => SetProperty(ref _pauseTime, value);
        }

        string _stringPauseTime;
        public string StringPauseTime
        {
            get => _stringPauseTime;
            set
            {
                // Text box mirror of PauseTime, parsed with NumberStyles.Any in the current
                // culture. For example "1,5" under a comma-decimal culture gives 1.5, while
                // unparseable text gives null. PauseTime is written only when the parsed value
                // differs.
                SetProperty(ref _stringPauseTime, value, () =>
                {
                    if (value != null)
                    {
                        decimal? decimalValue = decimal.TryParse(value, NumberStyles.Any, Localizer.CurrentCulture, out decimal retVal) ? retVal : (decimal?)null;

                        if (PauseTime.Value != decimalValue)
                            PauseTime.Value = decimalValue;
                    }
                    else
                        PauseTime.Value = null;
                });
            }
        }

        ValidatableObject<decimal?> _distanceTraveled = new ValidatableObject<decimal?>();
        public ValidatableObject<decimal?> DistanceTraveled
        {
            get => _distanceTraveled;
            set => SetProperty(ref _distanceTraveled, value);
        }

        string _stringDistanceTraveled;
        public string StringDistanceTraveled
        {
            get => _stringDistanceTraveled;
            set
            {
                // Same text-to-decimal mirroring as StringPauseTime, feeding DistanceTraveled.
                SetProperty(ref _stringDistanceTraveled, value, () =>
                {
                    if (value != null)
                    {
                        decimal? decimalValue = decimal.TryParse(value, NumberStyles.Any, Localizer.CurrentCulture, out decimal retVal) ? retVal : (decimal?)null;

                        if (DistanceTraveled.Value != decimalValue)
                            DistanceTraveled.Value = decimalValue;
                    }
                    else
                        DistanceTraveled.Value = null;
                });
            }
        }

        /// <summary>
        /// Only Departure and Arrival count as travel; UpdateItemFromPropertiesAsync keeps a
        /// distance only for these.
        /// </summary>
        public bool IsTraveling => SelectedKindOfWork == IndmKindOfWork.Departure || SelectedKindOfWork == IndmKindOfWork.Arrival;

        public bool IsWorkBreakVisible
        {
            get
            {
                // && binds tighter than ||, so this is (breaks allowed and a service task) or not
                // a service task. A null task always hides the break option, and so does a current
                // kind that is already Break.
                if (_myTask != null &&
                    (_workingTimeSettings.IsWorkBreakAllowed && _myTask.IsService || !_myTask.IsService))
                {
                    return SelectedKindOfWork != IndmKindOfWork.Break;
                }

                return false;
            }
        }

        public string TotalExpenses
        {
            get
            {
                // No expenses yields a zero total. Expenses in more than one currency give a
                // message instead of a sum. A single currency is summed and formatted N2; for
                // example 10 and 5.5 in one currency show 15.50 with that currency id.
                if (Item?.Expenses?.Any() != true)
                    return Localizer.GetText("Lbl_TotalExpenses", 0, "");

                var groupedExpenses = Item.Expenses.GroupBy(x => x.CurrencyId).ToList();

                if (groupedExpenses.Count != 1)
                {
                    return Localizer.GetText("Lbl_MoreExpensesInDifferentCurrencies");
                }

                return Localizer.GetText("Lbl_TotalExpenses", groupedExpenses[0].Sum(x => x.Price)?.ToString("N2", Localizer.CurrentCulture) ?? string.Empty, groupedExpenses[0].First().CurrencyId);
            }
        }

        string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        string _note;
        public string Note
        {
            get => _note;
            set => SetProperty(ref _note, value);
        }

        ValidatableObject<string> _durationString = new ValidatableObject<string>();
        public ValidatableObject<string> DurationString
        {
            get => _durationString;
            set => SetProperty(ref _durationString, value);
        }

        bool _isTimezoneSupportVisible;
        public bool IsTimezoneSupportVisible
        {
            get => _isTimezoneSupportVisible;
            set => SetProperty(ref _isTimezoneSupportVisible, value);
        }
        /// <summary>
        /// Read straight from settings; the picker's visibility can still be switched on by a
        /// foreign offset on load.
        /// </summary>
        public bool IsTimezoneSupportEnabled => _workingTimeSettings.IsTimezoneSupportEnabled;

        ValidatableObject<ITimeZoneInfoExt> _selectedTimeZoneInfo = new ValidatableObject<ITimeZoneInfoExt>();
        public ValidatableObject<ITimeZoneInfoExt> SelectedTimeZoneInfo
        {
            get => _selectedTimeZoneInfo;
            set => SetProperty(ref _selectedTimeZoneInfo, value);
        }

        ObservableCollectionExt<ITimeZoneInfoExt> _timeZoneInfos = new ObservableCollectionExt<ITimeZoneInfoExt>();
        public ObservableCollectionExt<ITimeZoneInfoExt> TimeZoneInfos
        {
            get => _timeZoneInfos;
            set => SetProperty(ref _timeZoneInfos, value);
        }

        /// <summary>
        /// Also requires an editable item; it is re-raised from RaiseOnItemPropertyChanged when
        /// Item changes.
        /// </summary>
        public bool CanChangeIsBillableFlag => _myTaskSettings.CanChangeIsBillableFlag && Item != null && Item.IsEditable;

        public bool CanShowIsBillableFlag => _myTaskSettings.CanShowIsBillableFlag;
        #endregion

        #region Commands
        DelegateCommand _editExpensesCommand;
        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public DelegateCommand EditExpensesCommand => _editExpensesCommand ?? (_editExpensesCommand = new DelegateCommand(async () => await _EditExpensesCommandExecute()));

        DelegateCommand _onTimesChangedCommand;
        public DelegateCommand OnTimesChangedCommand => _onTimesChangedCommand ?? (_onTimesChangedCommand = new DelegateCommand(_OnTimesChangedCommandExecute));

        DelegateCommand _handleDurationChangeCommand;
        public DelegateCommand HandleDurationChangeCommand => _handleDurationChangeCommand ?? (_handleDurationChangeCommand = new DelegateCommand(_HandleDurationChangeCommandExecute));

        DelegateCommand _onTimeZoneChangedCommand;
        public DelegateCommand OnTimeZoneChangedCommand => _onTimeZoneChangedCommand ?? (_onTimeZoneChangedCommand = new DelegateCommand(async () => await _OnTimeZoneChangedCommandExecute()));
        #endregion

        #region Command Implementation
        private async Task _OnTimeZoneChangedCommandExecute()
        {
            // During loading the selection is set by code; returning here keeps that from writing
            // to the task and recomputing times mid-load.
            if (_isLoadingPropertiesFromItem)
                return;

            // The task keeps the chosen zone, so a later load of a record without a start defaults
            // to it.
            if (_myTask != null)
                _myTask.TimeZone = SelectedTimeZoneInfo.Value;

            // Date and times are recomputed as seen from the newly selected zone before
            // validating.
            await _UpdateDateTimeProperties();

            ValidateItemCommand.Execute();
        }

        private async Task _EditExpensesCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, this.GetType().Name + " - Edit expenses");

            // Leaving for the expense list uses auto-save, and the flag makes the load after
            // returning refresh the expenses.
            OnEditLeave = OnEditLeaveBehaviour.AutoSave;
            _reloadExpenses = true;
            await NavigationService.NavigateToAsync<WorkingTime>("ExpenseListPage", Item);
        }

        private void _OnTimesChangedCommandExecute()
        {
            // Seconds are dropped so times work at minute resolution; for example 08:15:42 becomes
            // 08:15:00.
            if (StartTime.Value != null)
                StartTime.Value = new TimeSpan(StartTime.Value.Value.Hours, StartTime.Value.Value.Minutes, 0);

            if (EndTime.Value != null)
                EndTime.Value = new TimeSpan(EndTime.Value.Value.Hours, EndTime.Value.Value.Minutes, 0);

            // The pause and duration limits depend on the new times, so the rules are rebuilt
            // before validating.
            RaisePropertyChanged(nameof(MaxPauseTime));

            _AddPauseTimeValidation();
            _AddDurationStringValidations();

            // Duration text follows the new start and end; it shows zero if either is missing.
            _SetDuration();

            ValidateItemCommand.Execute();
        }

        private void _HandleDurationChangeCommandExecute()
        {
            // An empty duration counts as zero. The field's value is set directly, and the result
            // is then validated like typed text.
            if (DurationString.Value.IsNullOrEmpty())
            {
                _durationString.Value = TimeSpan.Zero.ToHoursAndMinutesString();
            }

            DurationString.Validate();

            if (DurationString.IsValid)
            {
                // A valid duration within MaxDuration sets end = start + duration; for example
                // start 08:00 with 1:30 gives end 09:30. Without a start nothing changes.
                var duration = DurationString.Value.ToDurationTimeSpan();

                if (duration <= MaxDuration)
                {
                    if (StartTime.Value != null)
                    {
                        EndTime.Value = StartTime.Value.Value + duration;
                        ValidateItemCommand.Execute();
                    }
                }
            }
        }

        #endregion

        #region Overrides

        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            // Valid parameters replace Item and the task and rebuild the zone list from the system
            // zones. With no parameters but an existing Item, for example when returning from the
            // expense list, the current state is kept.
            var workingTimeParams = NavigationService.GetParameterValue<WorkingTimeParams>(parameters);
            if (workingTimeParams != null && workingTimeParams.WorkingTime != null)
            {
                Item = workingTimeParams.WorkingTime;
                _myTask = workingTimeParams.MyTask;
                
                var timeZoneInfos = TimeZoneInfo.GetSystemTimeZones().Select(x => new TimeZoneInfoExt(x)).ToList();
                
                TimeZoneInfos.Reset(timeZoneInfos); //reset nastaveni casovych pasem v ui na puvodni stav
            }
            else
                if (Item == null)
                {
                    await HandleBadNavigationParamsAsync();
                }
        }
        private bool _isLoadingPropertiesFromItem;
        protected override async Task LoadItemToPropertiesAsync()
        {
            if (Item == null)
                return;

            // The picker is shown when settings enable it, or when the stored start offset differs
            // from the local offset at that instant. For example, a start at +02:00 while local is
            // +01:00 shows it.
            IsTimezoneSupportVisible = _workingTimeSettings.IsTimezoneSupportEnabled || (Item.Start.HasValue && Item.Start?.Offset != TimeZoneInfo.Local.GetUtcOffset(Item.Start ?? DateTimeOffset.Now));

            var originalOffset = Item.Start?.Offset;
            ITimeZoneInfoExt timeZone;

            if (originalOffset != null)
            {
                // A record with a start gets a fixed-offset zone at its stored offset, so it is
                // shown as saved. Without a start, the task's zone or else the local zone is used.
                var customTimeZone = TimeZoneInfo.CreateCustomTimeZone("custom", originalOffset.Value, //puvodni casova zona
                                                                       Localizer.GetText("Lbl_OriginalTimeZone"),
                                                                       Localizer.GetText("Lbl_OriginalTimeZone"));

                timeZone = new TimeZoneInfoExt(customTimeZone);
            }
            else
                timeZone = _myTask?.TimeZone ?? new TimeZoneInfoExt(TimeZoneInfo.Local);

            //jen pri load stranky
            if (!_isTimeZonesLoaded)
            {
                _isTimeZonesLoaded = true;

                // Any list entry with the same Id is removed, so the chosen zone appears once, at
                // the top of the list.
                var existingTimeZoneItem = TimeZoneInfos.FirstOrDefault(x => x.ZoneInfo.Id == timeZone.ZoneInfo.Id);
                if (existingTimeZoneItem != null) TimeZoneInfos.Remove(existingTimeZoneItem);

                TimeZoneInfos.Insert(0, timeZone);

                _isLoadingPropertiesFromItem = true;
                // Clearing first makes assigning timeZone a change from null. The flag keeps
                // _OnTimeZoneChangedCommandExecute from reacting.
                SelectedTimeZoneInfo.Value = null;
                SelectedTimeZoneInfo.Value = timeZone;
                _isLoadingPropertiesFromItem = false;
            }

            Name = Item.Name;
            Note = Item.Note;
            SelectedKindOfWork = Item.KindOfWork;

            // Must follow the zone selection, because times are converted into the selected zone.
            // With none selected they fall back to today with empty times.
            await _UpdateDateTimeProperties();

            PauseTime.Value = Item.PauseTime;
            if (PauseTime.Value != null)
            {
                // Text mirrors are filled only for non-null values, formatted with the current
                // culture.
                StringPauseTime = string.Format(Localizer.CurrentCulture, NumericFormatsStringFormat.GeneralInteger, PauseTime.Value);
            }

            DistanceTraveled.Value = Item.DistanceTraveled;
            if (DistanceTraveled.Value != null)
            {
                StringDistanceTraveled = string.Format(Localizer.CurrentCulture, NumericFormatsStringFormat.GeneralNumber, DistanceTraveled.Value);
            }

            if (_reloadExpenses)
            {
                // Runs once after returning from the expense list, so TotalExpenses reflects edits
                // made there.
                await _workingTimeService.ReloadExpenses(Item);

                _reloadExpenses = false;
            }

            RaisePropertyChanged(nameof(TotalExpenses));

            _SetDuration();
        }

        private async Task _UpdateDateTimeProperties()
        {
            if (Item == null)
                return;

            if (SelectedTimeZoneInfo.Value != null)
            {
                // The service's start is converted into the selected zone, and the date and time
                // of day are taken from the converted value. The end is derived from that start
                // and converted the same way; a null end clears EndTime.
                var dateTimeOffset = await _workingTimeService.GetOptimalStartAsync(Item);
                dateTimeOffset = TimeZoneInfo.ConvertTime(dateTimeOffset, SelectedTimeZoneInfo.Value.ZoneInfo);
                StartDate = dateTimeOffset.Date;

                StartTime.Value = dateTimeOffset.TimeOfDay;

                var optimalEhd = _workingTimeService.GetOptimalEnd(Item, StartDate, StartTime.Value);
                if (optimalEhd != null)
                {
                    optimalEhd = TimeZoneInfo.ConvertTime(optimalEhd.Value, SelectedTimeZoneInfo.Value.ZoneInfo);
                    EndTime.Value = optimalEhd.Value.TimeOfDay;
                }
                else
                    EndTime.Value = null;
            }
            else
            {
                StartDate = DateTime.Today;
                StartTime.Value = null;
                EndTime.Value = null;
            }
        }

        protected override Task UpdateItemFromPropertiesAsync()
        {
            if (Item == null)
                return Task.CompletedTask;

            Item.Name = Name;
            Item.Note = Note;
            Item.KindOfWork = SelectedKindOfWork;

            // With no zone selected, the local zone supplies the offset.
            TimeZoneInfo timeZoneInfo = SelectedTimeZoneInfo.Value?.ZoneInfo ?? TimeZoneInfo.Local;

            Item.Start = null;
            Item.End = null;

            // Start and end are both built on StartDate with the offset the zone has on that date.
            // For example, 08:15 in a zone at +02:00 that day becomes 08:15 +02:00.
            var start = StartTime.Value != null ? new DateTimeOffset(StartDate.Year, StartDate.Month, StartDate.Day, StartTime.Value.Value.Hours, StartTime.Value.Value.Minutes, StartTime.Value.Value.Seconds, timeZoneInfo.GetUtcOffset(StartDate)) : (DateTimeOffset?)null;
            // Stored times are floored to whole minutes.
            Item.Start = start.Floor(DateTimeResolution.Minute);
            var end = EndTime.Value != null ? new DateTimeOffset(StartDate.Year, StartDate.Month, StartDate.Day, EndTime.Value.Value.Hours, EndTime.Value.Value.Minutes, EndTime.Value.Value.Seconds, timeZoneInfo.GetUtcOffset(StartDate)) : (DateTimeOffset?)null;
            Item.End = end?.Floor(DateTimeResolution.Minute);
            Item.PauseTime = PauseTime.Value;
            // Distance is dropped for any kind that is not travel.
            Item.DistanceTraveled = IsTraveling ? DistanceTraveled.Value : null;

            return Task.CompletedTask;
        }

        protected override async Task<bool> SaveItemAsync()
        {
            try
            {
                // The stored record had an end but the user cleared it. Agreeing deletes the whole
                // record and leaves without saving; declining marks the end invalid with a
                // message. Both return false, so nothing is saved here.
                if (await IsEndTimeDeleted())
                {
                    if (await ShowDialogAsync("", Localizer.GetText("Dlg_DeleteWorkingTimeEndTimePrompt"),
                                                         Localizer.GetText("Dlg_Yes"),
                                                         Localizer.GetText("Dlg_No")))
                    {
                        await _workingTimeService.DeleteWorkingTimeAsync(Item, true);

                        this.OnEditLeave = OnEditLeaveBehaviour.IgnoreChanges;
                        await NavigationService.NavigateBackAsync();
                        return false;
                    }
                    else
                    {
                        StartEndTimeValidationMessage = Localizer.GetText("Dlg_CannotDeleteWorkingTimeEndTime");
                        EndTime.IsValid = false;
                        return false;
                    }
                }

                SetIsBusy(Localizer.GetText("Bsy_Saving"));

                // A travel-related expense error needs confirmation. Agreeing deletes the record's
                // expenses and validates again, while declining or a failed delete stops the save.
                var validate = await _workingTimeService.IsValid(Item);

                if (validate.HasError<WorkingTimeTravelZeroExpensesError>())
                {
                    var confirm = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Msg_ChangedKindOfWorkFromTraveling"), Localizer.GetText("Dlg_Yes"), Localizer.GetText("Dlg_No"));

                    if (!confirm)
                        return false;

                    var deleteExpenseResult = await _workingTimeService.DeleteExpensesFor(Item);
                    if (deleteExpenseResult.IsFailed)
                    {
                        await ShowResultAsync(deleteExpenseResult);
                        return false;
                    }
                    else
                    {
                        validate = await _workingTimeService.IsValid(Item);
                    }
                }

                if (validate.IsFailed)
                {
                    await ShowResultAsync(validate);
                    return false;
                }

                // Saves with the selected zone; on success Item is replaced by the record the
                // service returns.
                Result<WorkingTime> timeRecordResult = await _workingTimeService.SaveWorkingTimeAsync(Item, true, SelectedTimeZoneInfo.Value.ZoneInfo);
                if (timeRecordResult.IsSuccess)
                {
                    Item = timeRecordResult.Value;
                    return true;
                }
                else
                {
                    await ShowResultAsync(timeRecordResult.ToResult());
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged at high priority and shown. The finally block clears the
                // busy state on every exit, including returns made before SetIsBusy.
                Logger.Log(AnalyticsName.DataSave, "Save of working time failed.", ex, LogPriority.High);
                await ShowExceptionAsync(ex, Localizer.GetText("Err_DataSaveFailed"));
                return false;
            }
            finally
            {
                SetIsNotBusy();
            }
        }

        protected override void RaiseOnItemPropertyChanged()
        {
            // Expense total and billable-flag editability derive from Item, so they are refreshed
            // with it.
            base.RaiseOnItemPropertyChanged();

            RaisePropertyChanged(nameof(TotalExpenses));
            RaisePropertyChanged(nameof(CanChangeIsBillableFlag));
        }

        protected override void AddValidations()
        {
            _AddPauseTimeValidation();

            // Distance must lie in the closed range from zero upward and also pass
            // IsInAzureRangeRule.
            DistanceTraveled.Validations.Add(new IsInRangeRule<decimal?>(decimal.Zero, decimal.MaxValue, Range.Closed) { ValidationMessage = Localizer.GetText("Vld_WorkingTimeDistanceGreateThanZero") });
            DistanceTraveled.Validations.Add(new IsInAzureRangeRule<decimal?>() { ValidationMessage = Localizer.GetText("Vld_NumericValueOutOfRange") });

            _AddDurationStringValidations();

            _AddTimezoneValidation();
        }

        protected override async Task ValidateItemCommandExecuteAsync()
        {
            // Every check runs before the results are combined, so each field shows its own state
            // even when an earlier one fails.
            var isValidPauseTime = _pauseTime.Validate();
            var isValidDistanceTraveled = _distanceTraveled.Validate();
            var isValidStartEndTime = await _ValidateStartEndTime();
            var isDurationStringValid = _durationString.Validate();
            var isValidTimeZone = SelectedTimeZoneInfo.Validate();

            IsValid = isValidPauseTime && isValidDistanceTraveled && isValidStartEndTime && isDurationStringValid && isValidTimeZone;
        }
        #endregion

        #region Help Methods
        private void _AddTimezoneValidation()
        {
            // Rules are cleared first so repeated calls do not stack them; a zone is required only
            // when support is enabled.
            SelectedTimeZoneInfo.Validations.Clear();

            if (_workingTimeSettings.IsTimezoneSupportEnabled)
            {
                SelectedTimeZoneInfo.Validations.Add(new IsNotNullOrEmptyRule<ITimeZoneInfoExt>() { ValidationMessage = Localizer.GetText("Vld_TimezoneMustBeSelected") });
            }
        }
        private void _AddPauseTimeValidation()
        {
            _pauseTime.Validations.Clear();

            // Closed range from 0 to MaxPauseTime, captured at call time; for example 08:00–09:45
            // allows 0–105. Times changes rebuild it.
            _pauseTime.Validations.Add(new IsInRangeRule<decimal?>(decimal.Zero, MaxPauseTime, Range.Closed) { ValidationMessage = Localizer.GetText("Vld_WorkingTimePauseAllowedRange", 0, MaxPauseTime) });
        }

        private void _AddDurationStringValidations()
        {
            _durationString.Validations.Clear();

            // Read once so the rule and its message use the same limit.
            var maxDuration = MaxDuration;

            _durationString.Validations.Add(new IsDurationRule() { ValidationMessage = Localizer.GetText("Vld_DurationNotValid") });
            _durationString.Validations.Add(new IsDurationShorterRule(maxDuration)
            {
                ValidationMessage = Localizer.GetText("Vld_DurationIsNotShorterThan", maxDuration.ToHoursAndMinutesString("h", "m"))
            });
        }

        private async Task<bool> _ValidateStartEndTime()
        {
            // Records which step was reached, so the error log shows where an exception occurred.
            int block = 0;
            try
            {
                // An end without a start is rejected, with only the start marked invalid.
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
                    var start = StartTime.Value.ToCurrentDateTimeOffset(StartDate);

                    block = 3;
                    var end = EndTime.Value.ToCurrentDateTimeOffset(StartDate);
                    // Both times sit on StartDate, so an end earlier than the start is invalid
                    // rather than read as the next day.
                    if (start > end)
                    {
                        StartTime.IsValid = true;
                        EndTime.IsValid = false;
                        StartEndTimeValidationMessage = Localizer.GetText("Vld_WorkingTimeEndIsLowerThanStart");
                        return false;
                    }
                }
                block = 4;
                // Overlap is checked over StartDate plus each time; a missing time counts as
                // midnight of StartDate.
                if (await _workingTimeService.IsOverlapping(Item, new DateTimeOffset(StartDate) + (StartTime.Value ?? new TimeSpan()), new DateTimeOffset(StartDate) + (EndTime.Value ?? new TimeSpan())))
                {
                    StartTime.IsValid = false;
                    EndTime.IsValid = false;
                    StartEndTimeValidationMessage = Localizer.GetText("Dlg_CannotEnterOverlappingTimeRecord");
                    return false;
                }

                StartTime.IsValid = true;
                EndTime.IsValid = true;
                StartEndTimeValidationMessage = null;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(AnalyticsName.Error, $"{nameof(WorkingTimeEditViewModel)}.{nameof(_ValidateStartEndTime)}() - block=<{block}>, {nameof(StartDate)}=<{StartDate}>, {nameof(StartTime)}=<{StartTime}>, {nameof(EndTime)}=<{EndTime}>", ex, LogPriority.High);
            }

            // Reached only after an exception: both times are marked invalid without a message.
            StartTime.IsValid = false;
            EndTime.IsValid = false;
            StartEndTimeValidationMessage = null;
            return false;
        }

        private async Task<bool> IsEndTimeDeleted()
        {
            // Compares the stored record with the current EndTime. A record the service does not
            // return, such as a new one, never counts as having its end deleted.
            var timeFromDatabase = await _workingTimeService.GetWorkingTimeAsync(Item.Id);
            if (timeFromDatabase == null)
                return false;
            else
                return !EndTime.Value.HasValue && timeFromDatabase.End.HasValue;
        }

        private void _SetDuration()
        {
            // Duration is end minus start, or zero when either is missing; for example 08:00–09:30
            // gives 1:30 formatted by ToHoursAndMinutesString.
            TimeSpan currentDuration = TimeSpan.Zero;

            if (StartTime.Value != null && EndTime.Value != null)
                currentDuration = (TimeSpan)(EndTime.Value - StartTime.Value);

            DurationString.Value = currentDuration.ToHoursAndMinutesString();
        }
        #endregion


    }
}
