/*
 * Lists the device calendars sorted by name and lets the user add, edit or delete them.
 * InitializeAsync asks for calendar write and read permissions and stores one combined result.
 * OnNavigatedTo then either reports that failure or loads the list, so InitializeAsync has to run
 * first. Add and edit both open CalendarEditPage. Edit passes the chosen calendar, so that page
 * updates it instead of creating a new one.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Services.Calendar;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using FluentResults;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CalendarListViewModel : BaseViewModel
    {
        private ICalendarService CalendarService { get; }

        private ObservableCollectionExt<Calendar> _calendars = new ObservableCollectionExt<Calendar>();

        public ObservableCollectionExt<Calendar> Calendars
        {
            get { return _calendars; }
            set
            {
                SetProperty(ref _calendars, value);
            }
        }

        /// <summary>
        /// This result is failed unless both permissions were granted. It is assigned only in
        /// InitializeAsync and read in OnNavigatedTo.
        /// </summary>
        private Result _calendarGrantedResult;

        private DelegateCommand _addCalendarCommand;

        private DelegateCommand<Calendar> _editCalendarCommand;

        private DelegateCommand<Calendar> _deleteCalendarCommand;

        public DelegateCommand AddCalendarCommand
        {

            get { return _addCalendarCommand ?? (_addCalendarCommand = new DelegateCommand(async () => await _AddCalendarCommandExecute())); }
        }

        public DelegateCommand<Calendar> EditCalendarCommand
        {
            get { return _editCalendarCommand ?? (_editCalendarCommand = new DelegateCommand<Calendar>(async c => await _EditCalendarCommandExecute(c))); }
        }

        public DelegateCommand<Calendar> DeleteCalendarCommand
        {
            get { return _deleteCalendarCommand ?? (_deleteCalendarCommand = new DelegateCommand<Calendar>(async c => await _DeleteCalendarCommandExecute(c))); }
        }

        public CalendarListViewModel(BaseServices baseServices, ICalendarService calendarService) : base(baseServices)
        {
            Ensure.NotNull(calendarService);
            CalendarService = calendarService;
        }

        private async Task _AddCalendarCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Add", logLevel: LogLevel.Information);
            // No parameter is passed, so the edit page starts in create mode with a default name.
            await NavigationService.NavigateToAsync(NavigationConstants.CalendarEditPage);
        }

        private async Task _EditCalendarCommandExecute(Calendar c)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Edit", logLevel: LogLevel.Information);
            await NavigationService.NavigateToAsync(NavigationConstants.CalendarEditPage, c);
        }

        private async Task _DeleteCalendarCommandExecute(Calendar c)
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Delete", logLevel: LogLevel.Information);
            // A calendar that cannot be edited is skipped without any message.
            if (c.CanEditCalendar)
            {
                // Asks for confirmation, with the calendar's name in the question. Declining does
                // nothing.
                var showDialogResult = await ShowDialogAsync(Localizer.GetText("Dlg_Warning"), Localizer.GetText("Dlg_CalendarDeleteQuestion", c.Name), Localizer.GetText("Dlg_Delete"), Localizer.GetText("Dlg_No"));
                if (showDialogResult)
                {
                    var deleteResult = await CalendarService.DeleteCalendarAsync(c);
                    if (deleteResult.IsSuccess)
                    {
                        // The entry is removed from the local list only after the service has
                        // deleted it, so the list stays in step without a reload.
                        Calendars.Remove(c);
                    }
                    // The result is shown for success and failure alike.
                    await base.ShowResultAsync(deleteResult);
                }
            }
        }

        public override async Task InitializeAsync(INavigationParameters parameters)
        {
            var permissionCalendarWriteStatus = await CheckAndRequestPermissionAsync<CalendarWrite>(new CalendarWrite(), Localizer.GetText("Dlg_PermissionCalendarWriteRationale"));
            var permissionCalendarReadStatus = await CheckAndRequestPermissionAsync<CalendarRead>(new CalendarRead(), Localizer.GetText("Dlg_PermissionCalendarReadRationale"));
            // The requests run in order, write first. FailIf produces a CalendarUnauthAccessError
            // failure when either status is anything other than Granted.
            _calendarGrantedResult = Result.FailIf(permissionCalendarWriteStatus != PermissionStatus.Granted || permissionCalendarReadStatus != PermissionStatus.Granted, new CalendarUnauthAccessError());
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without both permissions the list is not loaded, and the error is shown each time
            // the page is navigated to.
            if (_calendarGrantedResult.IsFailed)
            {
                await base.ShowResultAsync(_calendarGrantedResult);
            }
            else
            {
                // Runs on every navigation to the page, so returning from the edit page reloads
                // the list with any changes.
                await _InitValuesAsync();
            }
        }

        private async Task _InitValuesAsync()
        {
            var calendarsResult = await CalendarService.GetEventFriendlyCalendarsAsync();
            if (calendarsResult.IsSuccess)
            {
                // Sorted by Name using the default string comparison before being handed to Reset.
                Calendars.Reset(calendarsResult.Value.OrderBy(t => t.Name).ToList());
            }
            else
            {
                // Reduced to a plain Result so it can be shown.
                await base.ShowResultAsync(calendarsResult.ToResult());
            }
        }
    }
}
