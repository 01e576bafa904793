/*
 * Backs the calendar settings screen for tasks. Each time the page is shown, it copies the stored
 * reminder time and auto-handling flag into bindable properties, loads the calendars that accept
 * events, and preselects the one whose ExternalID matches the stored calendar ID. The calendar
 * choice and the auto-handling flag are written to the shared calendar settings as soon as they
 * change. The reminder time is written only when the user navigates away. Two commands delete or
 * resync all task events through the calendar service, each showing a busy state and then the
 * returned result.
 */
namespace ALTEVO.CALLAREL.Client.ViewModels
{
    using ALTEVO.CALLAREL.Client.Helpers;
    using ALTEVO.CALLAREL.Client.Extensions;
    using Prism.Commands;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using FluentResults;
    using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
    using ALTEVO.CALLAREL.Client.Services;
    using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
    using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;

    public class SettingsCalendarMyTasksViewModel : BaseSettingsViewModel
    {
        /// <summary>
        /// Casts the settings object handed to the base constructor on every access; the
        /// constructor always passes an ICalendarSettings, so the cast holds for this instance.
        /// </summary>
        private ICalendarSettings _calendarSettings => (ICalendarSettings)AppSettings;

        private ICalendarService _calendarService { get; }

        private ObservableCollectionExt<Calendar> _myTaskCalendars = new ObservableCollectionExt<Calendar>();
        private Calendar _selectedMyTaskCalendar;
        private WhenRemindTime _selectedMyTaskWhenRemind;
        private bool _myTaskCalendarAutoHandling;
        private DelegateCommand _deleteMyTaskCalendarEventsCommand;
        private DelegateCommand _syncMyTaskCalendarEventsCommand;

        public SettingsCalendarMyTasksViewModel(BaseServices baseServices, ICalendarService calendarService, ICalendarSettings calendarSettings)
            : base(baseServices, calendarSettings)
        {
            Ensure.NotNull(calendarService, null);
            _calendarService = calendarService;
        }

        public ObservableCollectionExt<Calendar> MyTaskCalendars
        {
            get => _myTaskCalendars;
            set => SetProperty(ref _myTaskCalendars, value);
        }

        public Calendar SelectedMyTaskCalendar
        {
            get => _selectedMyTaskCalendar;
            set => SetProperty(ref _selectedMyTaskCalendar, value, () =>
            {
                // A null value leaves the stored calendar ID untouched, so an unmatched or cleared
                // selection never erases the saved choice.
                if (value != null)
                {
                    _calendarSettings.MyTaskCalendarId = value?.ExternalID;
                }
            });
        }

        public WhenRemindTime SelectedMyTaskWhenRemind
        {
            get => _selectedMyTaskWhenRemind;
            // Unlike the other settings, this value is held only here until OnNavigatedFrom saves
            // it.
            set => SetProperty(ref _selectedMyTaskWhenRemind, value);
        }

        public bool MyTaskCalendarAutoHandling
        {
            get => _myTaskCalendarAutoHandling;
            set => SetProperty(ref _myTaskCalendarAutoHandling, value, () =>
            {
                _calendarSettings.MyTaskCalendarEventsAutoHandle = value;
            });
        }

        public DelegateCommand DeleteMyTaskCalendarEventsCommand =>
            _deleteMyTaskCalendarEventsCommand ?? (_deleteMyTaskCalendarEventsCommand = new DelegateCommand(async ()
                => await _DeleteMyTaskCalendarEventsCommandExecute()));

        public DelegateCommand SyncMyTaskCalendarEventsCommand =>
            _syncMyTaskCalendarEventsCommand ?? (_syncMyTaskCalendarEventsCommand = new DelegateCommand(async ()
                => await _SyncMyTaskCalendarEventsCommandExecute()));

        private async Task _DeleteMyTaskCalendarEventsCommandExecute()
        {
            // Deletion asks for confirmation first; cancelling does nothing and shows no busy
            // indicator.
            if(await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_MyTaskCalendarEventsDelete"), Localizer.GetText("Dlg_Delete"), Localizer.GetText("Btn_Cancel")))
            {
                SetIsBusy(Localizer.GetText("Bsy_DeleteCalendarEvents"));
                var result = await _calendarService.DeleteAllEventsAsync<IMyTask>();
                SetIsNotBusy();
                await ShowResultAsync(result);
            }
        }

        private async Task _SyncMyTaskCalendarEventsCommandExecute()
        {
            // Sync runs straight away with no confirmation, unlike deletion.
            SetIsBusy(Localizer.GetText("Bsy_SyncCalendarEvents"));
            var result = await _calendarService.SyncEventsForEntitiesAsync<IMyTask>();
            SetIsNotBusy();
            await ShowResultAsync(result);
        }

        /// <summary>
        /// Nothing is loaded here; values are read in OnNavigatedTo, so they are refreshed every
        /// time the page is shown.
        /// </summary>
        public override Task InitializeAsync(Prism.Navigation.INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        public override async void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await _InitValuesAsync();
        }

        public override void OnNavigatedFrom(Prism.Navigation.INavigationParameters parameters)
        {
            // This is the only place the reminder choice reaches the settings.
            _calendarSettings.MyTaskCalendarEventRemindTime = SelectedMyTaskWhenRemind;
        }

        private async Task _InitValuesAsync()
        {
            SelectedMyTaskWhenRemind = _calendarSettings.MyTaskCalendarEventRemindTime;
            // Assigning through the setter also writes the flag back to settings, which leaves it
            // unchanged because it was just read from there.
            MyTaskCalendarAutoHandling = _calendarSettings.MyTaskCalendarEventsAutoHandle;

            var getCalendarResult = await _calendarService.GetEventFriendlyCalendarsAsync();
            if (getCalendarResult.IsSuccess)
            {
                MyTaskCalendars.Reset(getCalendarResult.Value);

                if(!_calendarSettings.MyTaskCalendarId.IsNullOrEmpty())
                {
                    // Matching is by ExternalID; with no match FirstOrDefault yields null, and the
                    // setter then keeps the stored ID as it was.
                    SelectedMyTaskCalendar = MyTaskCalendars.FirstOrDefault(t => t.ExternalID == _calendarSettings.MyTaskCalendarId);
                }
            }
            else
            {
                // On failure the calendar list and selection keep their previous contents, and the
                // failed result is shown to the user.
                await ShowResultAsync(getCalendarResult);
            }
        }
    }
}
