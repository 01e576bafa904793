/*
 * Lets the user create a calendar event for an entity, or update, open or delete the event that
 * entity already has. OnNavigatedTo reads the entity, loads its calendar configuration and asks
 * ICalendarService for existing event info. Only when no event exists does it load the selectable
 * calendars and the default reminder. CalendarEventInfo drives the display properties and enables
 * update, open and delete, while SelectedCalendar enables add. Each command that reaches the
 * service ends by navigating back, except a failed delete, which keeps the page open and shows the
 * error.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CalendarEventViewModel : BaseViewModel
    {
        private ICalendarService CalendarService { get; }

        /// <summary>
        /// The entity the event belongs to. It is taken from the navigation parameters and passed
        /// to the config, lookup, add and update calls.
        /// </summary>
        private IBaseEntity _entity;

        private DelegateCommand _addEventCommand;

        private DelegateCommand _updateEventCommand;

        private DelegateCommand _openEventCommand;

        private DelegateCommand _deleteEventCommand;

        private ObservableCollectionExt<Calendar> _caledars = new ObservableCollectionExt<Calendar>();

        private Calendar _selectedCalendar;

        private WhenRemindTime _selectedkWhenRemind;

        /// <summary>
        /// When this is null, or holds a null CalendarEvent, no event exists yet. Every Event*
        /// display property is computed from it.
        /// </summary>
        private CalendarEventInfo _calendarEventInfo;

        public IBaseEntity Entity
        {
            get { return _entity; }
            set
            {
                SetProperty(ref _entity, value);
            }
        }

        public ObservableCollectionExt<Calendar> Calendars
        {
            get { return _caledars; }
            set
            {
                SetProperty(ref _caledars, value);
            }
        }

        public Calendar SelectedCalendar
        {
            get { return _selectedCalendar; }
            set
            {
                SetProperty(ref _selectedCalendar, value);
            }
        }

        public WhenRemindTime SelectedWhenRemind
        {
            get { return _selectedkWhenRemind; }
            set
            {
                SetProperty(ref _selectedkWhenRemind, value);
            }
        }

        public CalendarEventInfo CalendarEventInfo
        {
            get { return _calendarEventInfo; }
            set
            {
                // The callback runs only when the value actually changes and re-notifies the
                // derived display properties. The commands that observe CalendarEventInfo re-check
                // EventExists on the same change.
                SetProperty(ref _calendarEventInfo, value, () =>
                    {
                        RaisePropertyChanged(nameof(EventExists));
                        RaisePropertyChanged(nameof(EventName));
                        RaisePropertyChanged(nameof(EventTimeInfo));
                        RaisePropertyChanged(nameof(EventReminder));
                        RaisePropertyChanged(nameof(EventLocation));
                    });
            }
        }

        //---GET EXPRESSION---
        public bool EventExists
        {
            get
            {
                return CalendarEventInfo != null && CalendarEventInfo.CalendarEvent != null;
            }
        }

        public string EventName
        {
            get
            {
                return CalendarEventInfo?.CalendarEvent?.Name;
            }
        }

        public string EventTimeInfo
        {
            get
            {
                if (!EventExists)
                {
                    return string.Empty;
                }
                // Formats both start and end with the general short date/time pattern ("g") of the
                // localizer's culture and joins them with " - ".
                return $"{CalendarEventInfo.CalendarEvent.Start.ToString("g", Localizer.CurrentCulture)} - {CalendarEventInfo.CalendarEvent.End.ToString("g", Localizer.CurrentCulture)}";
            }
        }

        public string EventReminder
        {
            get
            {
                // There is no EventExists check here: a null event goes straight to the service,
                // which decides the text for that case.
                return CalendarService.GetRemindersAsString(CalendarEventInfo?.CalendarEvent);
            }
        }

        public string EventLocation
        {
            get
            {
                if (!EventExists)
                {
                    return string.Empty;
                }
                return CalendarEventInfo.CalendarEvent.Location;
            }
        }

        /// <summary>
        /// Set from the entity's calendar config in OnNavigatedTo. Add and update both read
        /// OpenEventWhenCreated from it.
        /// </summary>
        public CalendarConfig DefaultCalendarCfg { get; set; }

        //---COMMANDS---
        public DelegateCommand AddEventCommand
        {
            // Enabled only while a calendar is selected. ObservesProperty re-evaluates this
            // whenever SelectedCalendar changes.
            get { return _addEventCommand ?? (_addEventCommand = new DelegateCommand(async () => await _AddEventCommandExecute(), () => SelectedCalendar != null).ObservesProperty(() => SelectedCalendar)); }
        }

        public DelegateCommand UpdateEventCommand
        {
            // Update, open and delete are all enabled only while an event exists, and each is
            // re-checked on every CalendarEventInfo change.
            get { return _updateEventCommand ?? (_updateEventCommand = new DelegateCommand(async () => await _UpdateEventCommandExecute(), () => EventExists).ObservesProperty(() => CalendarEventInfo)); }
        }

        public DelegateCommand OpenEventCommand
        {
            get { return _openEventCommand ?? (_openEventCommand = new DelegateCommand(async () => await _OpenEventCommandExecute(), () => EventExists).ObservesProperty(() => CalendarEventInfo)); }
        }

        public DelegateCommand DeleteEventCommand
        {
            get { return _deleteEventCommand ?? (_deleteEventCommand = new DelegateCommand(async () => await _DeleteEventCommandExecute(), () => EventExists).ObservesProperty(() => CalendarEventInfo)); }
        }

        //---CONSTRUCTOR---
        public CalendarEventViewModel(BaseServices baseServices, ICalendarService calendarService) : base(baseServices)
        {
            Ensure.NotNull(calendarService);
            CalendarService = calendarService;
        }

        //---METHODS---
        private async Task _AddEventCommandExecute()
        {
            // Repeats the CanExecute condition inside the handler, since Execute can be called
            // without checking CanExecute.
            if (SelectedCalendar == null)
            {
                return;
            }
            Result<CalendarEvent> createEvenResult = await CalendarService.AddEventAsync(Entity, SelectedCalendar, SelectedWhenRemind);
            if (createEvenResult.IsSuccess)
            {
                // On success the new event is opened only if the config asks for it; on failure
                // the error is shown instead. In both cases the page is then left.
                if (DefaultCalendarCfg.OpenEventWhenCreated)
                {
                    await CalendarService.OpenEventAsync(createEvenResult.Value);
                }
            }
            else
            {//Failed
                await base.ShowResultAsync(createEvenResult);
            }
            await NavigationService.NavigateBackAsync();
        }

        private async Task _UpdateEventCommandExecute()
        {
            if (CalendarEventInfo == null)
            {
                return;
            }

            // Passes the existing event info together with the current entity. The same
            // OpenEventWhenCreated flag decides whether the updated event is opened.
            Result createEvenResult = await CalendarService.UpdateEventAsync(CalendarEventInfo, Entity);

            if (createEvenResult.IsSuccess)
            {
                if (DefaultCalendarCfg.OpenEventWhenCreated)
                {
                    await CalendarService.OpenEventAsync(CalendarEventInfo.CalendarEvent);
                }
            }
            else
            {//Failed
                await base.ShowResultAsync(createEvenResult);
            }
            await NavigationService.NavigateBackAsync();
        }

        private async Task _OpenEventCommandExecute()
        {
            try
            {
                try
                {
                    // Any exception from opening is caught and dropped. The finally block still
                    // navigates back, so the page is left whether opening worked or not.
                    await CalendarService.OpenEventAsync(CalendarEventInfo.CalendarEvent);
                }
                catch { }
            }
            finally
            {
                await NavigationService.NavigateBackAsync();
            }
        }

        private async Task _DeleteEventCommandExecute()
        {
            // Navigation back happens only on success. A failed delete keeps the page open with
            // the result shown.
            Result deleteResult = await CalendarService.DeleteEventAsync(CalendarEventInfo);

            if (deleteResult.IsSuccess)
            {
                await NavigationService.NavigateBackAsync();
            }
            else
            {
                await base.ShowResultAsync(deleteResult);
            }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Reads the entity stored under the CalendarEventEntity key. A missing value leaves
            // entity null, which shows an error message.
            parameters.TryGetValue(NavigationParameterKey.CalendarEventEntity, out IBaseEntity entity);
            if (entity == null)
            {
                await ShowErrorAsync(Localizer.GetText("Err_CalendarEnityNotSupported"));
            }
            else
            {
                Entity = entity;
            }

            // The config is loaded before the event lookup because add and update depend on
            // DefaultCalendarCfg. If loading fails, the error is shown and the page is left.
            var cfgResult = CalendarService.GetCalendarConfig(Entity);
            if (cfgResult.IsFailed)
            {
                await base.ShowResultAsync(cfgResult);
                await NavigationService.NavigateBackAsync();
                return;
            }
            DefaultCalendarCfg = cfgResult.Value;

            // A failed lookup is not reported. CalendarEventInfo keeps its value, and if that
            // value is null the create branch below runs.
            var eventResult = await CalendarService.GetEventInfoAsync(Entity);
            if (eventResult.IsSuccess)
            {
                CalendarEventInfo = eventResult.Value;
            }

            if (CalendarEventInfo == null)
            {
                // Only when no event exists are the calendars the service offers for events loaded
                // and the defaults applied. If that load fails, the error is shown and the page is
                // left.
                var calendarsResult = await CalendarService.GetEventFriendlyCalendarsAsync();
                if (calendarsResult.IsSuccess)
                {
                    Calendars.Reset(calendarsResult.Value);
                    // Preselects the calendar whose ExternalID equals the configured default. With
                    // no match SelectedCalendar becomes null, and AddEventCommand stays disabled
                    // until the user picks a calendar.
                    if (!cfgResult.Value.DefaultCalendarId.IsNullOrEmpty())
                    {
                        SelectedCalendar = Calendars.FirstOrDefault(t => t.ExternalID == cfgResult.Value.DefaultCalendarId);
                    }
                }
                else
                {
                    await base.ShowResultAsync(calendarsResult);
                    await NavigationService.NavigateBackAsync();
                    return;
                }
                // The default reminder comes from the config loaded above.
                SelectedWhenRemind = DefaultCalendarCfg.DefaultWhenRemind;
            }
        }
    }
}
