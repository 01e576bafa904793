/*
 * Drives a screen for creating or editing a vacation request and sending it for approval. On
 * navigation the item is either created or fetched through the vacation service, and the
 * LoadItemToPropertiesAsync override copies it into the bindable dates, duration type and vacation
 * type. UpdateItemFromPropertiesAsync writes those values back before saving or sending. Changing
 * the dates or the duration type re-runs validation, which asks the service about overlapping
 * requests and sets IsValid. After a successful send, the calendar configuration decides whether
 * an event is added automatically, offered in a dialog or skipped, and the screen then navigates
 * back.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels.Base;
using WELDAVIK.DataModel.Enums.VacationRequest;
using Prism.Commands;
using Prism.Navigation;
using ALTEVO.CALLAREL.Client.Validations;
using System;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    internal class VacationEditViewModel : BaseEditViewModel<IVacation>
    {
        #region  Commands

        /// <summary>
        /// Created lazily by SendVacationToApproveCommand, so the same command instance and its
        /// property observers are reused for every binding.
        /// </summary>
        private DelegateCommand _sendVacationToApproveCommand;

        #endregion  Commands

        #region Properties

        private IVacationService VacationService { get; }

        private ICalendarService CalendarService { get; }

        private IndmDurationType _selectedDurationType;

        private bool _isOverLapping;

        /// <summary>
        /// Filled by _LoadVacationTypes. Selection in LoadItemToPropertiesAsync is matched against
        /// this list by Id.
        /// </summary>
        private ObservableCollectionExt<IVacationType> _vacationTypes = new ObservableCollectionExt<IVacationType>();

        public ObservableCollectionExt<IVacationType> VacationTypes
        {
            get => _vacationTypes;
            set => SetProperty(ref _vacationTypes, value);
        }

        /// <summary>
        /// Wraps the chosen type so the required rule added in AddValidations can be checked
        /// against it.
        /// </summary>
        private ValidatableObject<IVacationType> _selectedVacationType = new ValidatableObject<IVacationType>();

        public ValidatableObject<IVacationType> SelectedVacationType
        {
            get => _selectedVacationType;
            set => SetProperty(ref _selectedVacationType, value);
        }

        public IndmDurationType SelectedDurationType
        {
            get => _selectedDurationType;
            set => SetProperty(ref _selectedDurationType, value, () =>
            {
                ValidateItemCommand.Execute();
            });
        }

        private DateTime _startDate = DateTime.Today;
        public DateTime StartDate
        {
            get => _startDate;
            // The extra steps run on every assignment, even when the value does not change,
            // because they sit outside the SetProperty callback.
            set
            {
                SetProperty(ref _startDate, value);

                // Keeps the end date from falling before the start date. For example, with start
                // moved to the 10th and end on the 8th, end becomes the 10th. EndDate's own setter
                // then refreshes Duration and validates.
                if (EndDate.Date < StartDate.Date)
                {
                    EndDate = StartDate;
                }
                else
                {
                    RaisePropertyChanged(nameof(Duration));
                }

                RaisePropertyChanged(nameof(MinimumEndDate));

                ValidateItemCommand.Execute();
            }
        }

        private DateTime _endDate = DateTime.Today;
        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                SetProperty(ref _endDate, value, () =>
                {
                    RaisePropertyChanged(nameof(Duration));
                    ValidateItemCommand.Execute();
                });
            }
        }

        public DateTime MinimumEndDate => StartDate;

        /// <summary>
        /// Returns 0 when the service is not set. Otherwise the service computes the value from
        /// both dates and the selected duration type.
        /// </summary>
        public double Duration => VacationService != null ? VacationService.GetDuration(StartDate, EndDate, SelectedDurationType) : 0d;

        public CalendarConfig CalendarCfg { get; set; }

        public bool IsOverlapping
        {
            get => _isOverLapping;
            set
            {
                SetProperty(ref _isOverLapping, value, () =>
                {
                    RaisePropertyChanged(nameof(IsOverlappingInfo));
                });
            }
        }

        /// <summary>
        /// Yields the localized overlap message or an empty string, so a bound label is blank when
        /// there is no conflict.
        /// </summary>
        public string IsOverlappingInfo => IsOverlapping ? Localizer.GetText("Err_VacationDatesOverlapping") : string.Empty;

        #endregion Properties

        public VacationEditViewModel(BaseServices baseServices, IVacationService vacationService, ICalendarService calendarService) : base(baseServices)
        {
            Ensure.NotNull(vacationService);
            Ensure.NotNull(calendarService);

            VacationService = vacationService;
            CalendarService = calendarService;
        }

        #region Public commands

        /// <summary>
        /// Listing Item, IsValid and IsBusy as observed properties makes the command re-query
        /// _CanSendToApprove whenever any of them changes.
        /// </summary>
        public DelegateCommand SendVacationToApproveCommand =>
            _sendVacationToApproveCommand ?? (_sendVacationToApproveCommand =
            new DelegateCommand(async () => await _SendVacationToApproveCommandExecute(), _CanSendToApprove)
            .ObservesProperty(() => Item)
            .ObservesProperty(() => IsValid)
            .ObservesProperty(() => IsBusy));

        private bool _CanSendToApprove()
        {
            // Builds a throwaway copy carrying the on-screen dates, so the service judges the
            // pending values without Item being changed.
            Vacation itemCopy = null;

            if (Item != null)
            {
                itemCopy = new Vacation();
                Item.CopyPropertiesTo(itemCopy);
                // Both dates become midnight with a zero offset, taking only year, month and day
                // from the picked values.
                itemCopy.Start = new DateTimeOffset(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0, TimeSpan.Zero);
                itemCopy.End = new DateTimeOffset(EndDate.Year, EndDate.Month, EndDate.Day, 0, 0, 0, TimeSpan.Zero);
            }


            // Waits synchronously for the service's answer, because command availability must be
            // returned as a plain bool.
            bool canSendToApprove = itemCopy != null && Task.Run(async () => await VacationService.CanSendToApprove(itemCopy)).Result.IsSuccess;
            return IsNotBusy && Item != null && IsValid && Item.CanSendToApprove && canSendToApprove;
        }

        private async Task _SendVacationToApproveCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"VacationEditViewModel - Send for approval", null);

            // Pushes the edited dates and types into Item first, so the request that is sent
            // carries what the user sees.
            await UpdateItemFromPropertiesAsync();

            SetIsBusy(Localizer.GetText("Bsy_Sending"));

            var result = await VacationService.SendVacationRequestAsync(Item);

            SetIsNotBusy();

            if (result.IsFailed)
            {
                await ShowResultAsync(result, Localizer.GetText("Err_VacationSendToApproveFailed"));
            }
            else
            {
                // Set only after a successful send, and before the calendar step navigates away.
                OnEditLeave = OnEditLeaveBehaviour.AutoSave;

                await _HandleCalendarEvents(Item);
            }
        }

        private async Task _HandleCalendarEvents(IVacation vacation)
        {
            // With calendars disabled, no event is offered and the screen simply closes.
            if (!CalendarService.IsCalendarEnabled)
            {
                await NavigationService.NavigateBackAsync();
                return;
            }

            if (vacation.State == IndmVacationRequestState.Sent)
            {
                if (CalendarCfg.AutoHandleEvents)
                {
                    await _AddCalendarEvent(vacation);
                }
                else if (CalendarCfg.AskIfAddManually)
                {
                    bool addEvent = await ShowDialogAsync(Localizer.GetText("Lbl_CalendarEvent"), Localizer.GetText("Dlg_VacationCreateCalendarEventQuestion"), Localizer.GetText("Btn_AddEvent"), Localizer.GetText("Dlg_No"));

                    if (addEvent)
                    {
                        // Without a default calendar, the user is taken to the event page with the
                        // vacation to pick one. Otherwise the event is added directly.
                        if (CalendarCfg.DefaultCalendarId.IsNullOrEmpty())
                        {
                            await NavigationService.NavigateToAsync(NavigationConstants.CalendarEventPage, NavigationParameterKey.CalendarEventEntity, vacation, null, true);
                        }
                        else
                        {
                            await _AddCalendarEvent(vacation);
                        }
                    }
                }
            }

            // Navigation back happens whether calendars are enabled or not. The disabled case
            // navigates back before returning early above.
            await NavigationService.NavigateBackAsync();
        }

        private async Task _AddCalendarEvent(IVacation vacation)
        {
            var calendarEvent = await CalendarService.AddEventAsync(vacation);

            // A failed add is reported. A created event is opened only when the configuration asks
            // for it.
            if (calendarEvent.IsFailed)
            {
                await ShowResultAsync(calendarEvent);
            }
            else
            {
                if (CalendarCfg.OpenEventWhenCreated)
                {
                    await CalendarService.OpenEventAsync(calendarEvent.Value);
                }
            }
        }

        #endregion Public commands

        #region Overrides


        protected override async Task OnNavigatedToExecuteAsync(INavigationParameters parameters)
        {
            // The parameter carries a whole vacation, and only its Id is used to fetch the stored
            // copy.
            var itemId = NavigationService.GetParameterValue<IVacation>(parameters);

            if (itemId is null)
            {
                // Create new
                var resultNew = await VacationService.CreateVacationAsync();

                // A failed create returns here, so the calendar configuration is not loaded on
                // this path.
                if (resultNew.IsFailed)
                {
                    await ShowResultAsync(resultNew);
                    return;
                }

                Item = resultNew.Value;
            }
            else
            {
                // Load item
                try
                {
                    Item = await VacationService.GetVacationAsync(itemId.Id);
                }
                catch (Exception ex)
                {
                    // A load exception is logged and shown, and the Item check below then handles
                    // the missing item.
                    Logger.Log(AnalyticsName.DataLoad, $"Load of {nameof(Vacation)} {itemId.Id} failed.", ex, LogPriority.High);
                    await ShowExceptionAsync(ex, Localizer.GetText("Err_DataLoadFailed"));
                }
            }

            if (Item is null)
            {
                // show error
                await ShowErrorAsync(Localizer.GetText("Err_DataLoadFailed"));
                await NavigationService.NavigateBackAsync();
            }

            var calendarCfg = CalendarService.GetCalendarConfig<IVacation>();

            // On failure CalendarCfg keeps whatever value it already had.
            if (calendarCfg.IsSuccess)
            {
                CalendarCfg = calendarCfg.Value;
            }

        }

        protected override void BackupItem()
        {
            if (Item != null)
            {
                // Copies the item's fields into a separate Vacation object so later edits to Item
                // do not change the backup.
                Backup = new Vacation
                {
                    Id = Item.Id,
                    IsEditable = Item.IsEditable,
                    IsSelected = Item.IsSelected,
                    Start = Item.Start,
                    End = Item.End,
                    Reason = Item.Reason,
                    Address = Item.Address,
                    EmployeeId = Item.EmployeeId,
                    VacationType = Item.VacationType,
                    Duration = Item.Duration,
                    DurationType = Item.DurationType,
                    State = Item.State
                };

                if (Item.VacationType != null)
                {
                    // Replaces the shared type reference with a new object holding only Id and
                    // Name.
                    Backup.VacationType = new VacationType()
                    {
                        Id = Item.VacationType.Id,
                        Name = Item.VacationType.Name
                    };
                }
            }
        }

        protected override void RestoreItem()
        {
            // Discards the backup without writing any of its values back to Item.
            Backup = null;
        }

        private async Task _LoadVacationTypes()
        {
            var resultVacationTypes = await VacationService.GetVacationTypesAsync();

            if (resultVacationTypes.IsFailed)
            {
                // A failed load empties the list, which makes LoadItemToPropertiesAsync leave the
                // screen.
                VacationTypes.Clear();
                await ShowResultAsync(resultVacationTypes);
            }
            else
            {
                // Replaces the list contents with the loaded types.
                VacationTypes.Reset(resultVacationTypes.Value);
            }
        }

        protected override async Task LoadItemToPropertiesAsync()
        {
            await _LoadVacationTypes();

            // Without any vacation types no request can be valid, so the screen closes without
            // populating the properties.
            if (VacationTypes.IsNullOrEmpty())
            {
                await NavigationService.NavigateBackAsync();
                return;
            }

            if (Item.VacationType != null)
            {
                // Takes the matching instance from the loaded list so the selection refers to an
                // item that list contains. Without a match it becomes null and fails the required
                // rule.
                SelectedVacationType.Value = VacationTypes.FirstOrDefault(t => t.Id == Item.VacationType.Id);
            }

            // Set before the dates so the validation and Duration refresh triggered by the date
            // setters use the item's duration type.
            SelectedDurationType = Item.DurationType;
            // Start is set before end because the start setter may push EndDate forward. The
            // following line then overwrites it with the item's own end date. Only the calendar
            // date of each offset value is kept.
            StartDate = Item.Start.DateTime.Date;
            EndDate = Item.End.DateTime.Date;
        }

        protected override Task UpdateItemFromPropertiesAsync()
        {
            // Converts back to midnight with a zero offset, matching the form used in
            // _CanSendToApprove.
            Item.Start = StartDate.ToDateTimeOffsetWithZeroTimeAndOffset();
            Item.End = EndDate.ToDateTimeOffsetWithZeroTimeAndOffset();
            Item.DurationType = SelectedDurationType;
            Item.VacationType = SelectedVacationType.Value;

            return Task.CompletedTask;
        }

        protected override async Task<bool> SaveItemAsync()
        {
            SetIsBusy(Localizer.GetText("Bsy_Saving"));

            // When CanSave fails, this clears the busy state before returning, like the path after
            // the upsert.
            var canSaveResult = await VacationService.CanSave(Item);
            // A failed pre-check stops the save before any upsert is attempted.
            if (canSaveResult.IsFailed)
            {
                SetIsNotBusy();
                await ShowResultAsync(canSaveResult);
                return false;
            }

            var result = await VacationService.UpsertVacationAsync(Item);
            SetIsNotBusy();

            if (result.IsFailed)
            {
                await ShowResultAsync(result, null, null, true);

                return false;
            }

            // True only when both the CanSave check and the upsert succeed.
            return true;
        }

        protected override void AddValidations()
        {
            // Makes choosing a vacation type mandatory, with a localized required-field message.
            SelectedVacationType.Validations.Add(new IsNotNullOrEmptyRule<IVacationType>
            {
                ValidationMessage = Localizer.GetText("Vld_FieldIsRequired")
            });
        }

        protected override async Task ValidateItemCommandExecuteAsync()
        {
            // Property setters can trigger validation before an item has been loaded, so nothing
            // is checked until one exists.
            if (Item == null)
            {
                return;
            }

            // Asks the service with the item's Id and the on-screen values, not the values stored
            // on Item.
            IsOverlapping = await VacationService.IsOverlapping(Item.Id, SelectedDurationType, StartDate, EndDate);

            // Runs even when the dates overlap, so the type's validation message is still
            // refreshed.
            bool isSelectedVacationTypeValid = SelectedVacationType.Validate();

            // Both conditions must hold. An overlap alone disables SendVacationToApproveCommand
            // through its IsValid observation.
            IsValid = !IsOverlapping && isSelectedVacationTypeValid;
        }

        #endregion Overrides
    }
}
