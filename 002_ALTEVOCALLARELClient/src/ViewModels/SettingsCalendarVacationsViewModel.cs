/*
 * Backs the vacation calendar settings page: the user picks which calendar receives vacation
 * events, when they are reminded and whether events are handled automatically, and can delete or
 * resync all vacation events. Values are loaded from the calendar settings every time the page is
 * navigated to, together with the list of calendars the calendar service reports as able to hold
 * events. The selected calendar and the auto-handling flag are written to the settings as soon as
 * they change, while the reminder time is written only when the page is left.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SettingsCalendarVacationsViewModel : BaseSettingsViewModel
    {
        #region Private fields

        private Calendar _selectedVacationCalendar;
        private WhenRemindTime _selectedVacationWhenRemind;
        private bool _vacationCalendarAutoHandling;

        /// <summary>
        /// Reads the base class AppSettings as ICalendarSettings on each access; the cast throws
        /// InvalidCastException if that object does not implement the interface.
        /// </summary>
        private ICalendarSettings _calendarSettings => (ICalendarSettings)AppSettings;
        private ICalendarService _calendarService { get; }

        /// <summary>
        /// Created once and refilled with Reset in _InitValuesAsync, so bindings keep the same
        /// collection instance.
        /// </summary>
        private ObservableCollectionExt<Calendar> _vacationCalendars = new ObservableCollectionExt<Calendar>();

        #endregion Private fields

        #region Commands

        private DelegateCommand _deleteVacationCalendarEventsCommand;
        private DelegateCommand _syncVacationCalendarEventsCommand;

        #endregion Commands

        #region Constructors

        public SettingsCalendarVacationsViewModel(BaseServices baseServices,
            ICalendarService calendarService, ICalendarSettings calendarSettings) : base(baseServices, calendarSettings)
        {
            Ensure.NotNull(calendarService, null);
            _calendarService = calendarService;
        }

        #endregion Constructors

        #region Properties

        public ObservableCollectionExt<Calendar> VacationCalendars
        {
            get => _vacationCalendars;
            set => SetProperty(ref _vacationCalendars, value);
        }

        public Calendar SelectedVacationCalendar
        {
            get => _selectedVacationCalendar;
            // SetProperty runs the callback only when the value actually changes; a null selection
            // leaves the stored calendar id untouched, so a saved calendar that is missing from
            // the current list is not erased.
            set => SetProperty(ref _selectedVacationCalendar, value, () =>
            {
                if (value != null)
                {
                    _calendarSettings.VacationCalendarId = value?.ExternalID;
                }
            });
        }

        public WhenRemindTime SelectedVacationWhenRemind
        {
            get => _selectedVacationWhenRemind;
            // No write-through here; OnNavigatedFrom copies this value into the settings.
            set => SetProperty(ref _selectedVacationWhenRemind, value);
        }

        public bool VacationCalendarAutoHandling
        {
            get => _vacationCalendarAutoHandling;
            set => SetProperty(ref _vacationCalendarAutoHandling, value,
                () => _calendarSettings.VacationCalendarEventsAutoHandle = value);
        }

        #endregion Properties

        #region Commands
        /// <summary>
        /// Created on first access and cached. DelegateCommand takes a plain action, so the async
        /// lambda runs as async void and Execute returns before the work finishes.
        /// </summary>
        public DelegateCommand DeleteVacationCalendarEventsCommand =>
            _deleteVacationCalendarEventsCommand ?? (_deleteVacationCalendarEventsCommand = new DelegateCommand(async () => { await _DeleteVacationCalendarEventsCommandExecute(); }));

        public DelegateCommand SyncVacationCalendarEventsCommand =>
            _syncVacationCalendarEventsCommand ?? (_syncVacationCalendarEventsCommand = new DelegateCommand(async () => { await _SyncVacationCalendarEventsCommandExecute(); }));

        /// <summary>
        /// Deletes all vacation events only after the user confirms the warning dialog; the busy
        /// indicator covers just the service call, and the result is then passed to
        /// ShowResultAsync.
        /// </summary>
        private async Task _DeleteVacationCalendarEventsCommandExecute()
        {
            if (await ShowDialogAsync(
                Localizer.GetText("Dlg_Warning"),
                Localizer.GetText("Dlg_VacationCalendarEventsDelete"),
                Localizer.GetText("Dlg_Delete"),
                Localizer.GetText("Btn_Cancel")))
            {
                SetIsBusy(Localizer.GetText("Bsy_DeleteCalendarEvents"));
                var result = await _calendarService.DeleteAllEventsAsync<IVacation>();
                SetIsNotBusy();
                await ShowResultAsync(result);
            }

        }

        /// <summary>
        /// Unlike deletion, sync starts without a confirmation dialog.
        /// </summary>
        private async Task _SyncVacationCalendarEventsCommandExecute()
        {
            SetIsBusy(Localizer.GetText("Bsy_SyncCalendarEvents"));
            var result = await _calendarService.SyncEventsForEntitiesAsync<IVacation>();
            SetIsNotBusy();
            await ShowResultAsync(result);
        }

        #endregion Commands

        #region Override/Event Functions
        /// <summary>
        /// Nothing is loaded here; loading is done in OnNavigatedTo so values are refreshed every
        /// time the page is shown.
        /// </summary>
        public override Task InitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            await _InitValuesAsync();
        }
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            _calendarSettings.VacationCalendarEventRemindTime = SelectedVacationWhenRemind;
        }
        #endregion

        #region Private funcitons

        private async Task _InitValuesAsync()
        {

            // Assigning through the properties raises change notifications; for the auto-handling
            // flag the callback writes the same value back to the settings only when it differs
            // from the field.
            SelectedVacationWhenRemind = _calendarSettings.VacationCalendarEventRemindTime;

            VacationCalendarAutoHandling = _calendarSettings.VacationCalendarEventsAutoHandle;

            var vacationCalendarsResult = await _calendarService.GetEventFriendlyCalendarsAsync();
            // On failure the calendar list keeps its previous contents and the selection is not
            // restored.
            if (vacationCalendarsResult.IsSuccess)
            {
                VacationCalendars.Reset(vacationCalendarsResult.Value);

                if (!_calendarSettings.VacationCalendarId.IsNullOrEmpty())
                {
                    // Matches the saved id against ExternalID; if no calendar matches,
                    // FirstOrDefault gives null and the saved id stays as it was.
                    SelectedVacationCalendar = VacationCalendars.FirstOrDefault(t => t.ExternalID == _calendarSettings.VacationCalendarId);
                }
            }
            else
            {
                await ShowResultAsync(vacationCalendarsResult);
            }
        }

        #endregion Private funcitons
    }
}
