/*
 * Backs the general calendar settings page: two toggles and the default event duration, navigation
 * to the calendar list and unlinking every user calendar item. The toggle getters read straight
 * from the settings, and their backing fields serve only SetProperty change detection, so
 * _InitValuesAsync copies the settings into them each time the page is navigated to. OnNavigatedTo
 * also fills SettingItems from the groups passed as a navigation parameter.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class SettingsCalendarViewModel : BaseSettingsViewModel
    {
        #region Private fields

        private bool _openEventAfterCreation;
        private bool _askIfAddManually;
        private decimal _defaultEventDuration;

        private ICalendarSettings _calendarSettings => (ICalendarSettings)AppSettings;
        private ICalendarService _calendarService { get; }

        #endregion Private fields

        #region Commands

        private DelegateCommand _manageCalendarsCommand;
        private DelegateCommand _deleteUserCalendarItemsCommand;

        #endregion Commands

        #region Constructors

        public SettingsCalendarViewModel(BaseServices baseServices,
            ICalendarService calendarService, ICalendarSettings calendarSettings) : base(baseServices, calendarSettings)
        {
            Ensure.NotNull(calendarService, null);
            _calendarService = calendarService;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The getter reads the settings, not _openEventAfterCreation; the field must mirror the
        /// settings, because a value equal to the field is treated as unchanged and is not saved.
        /// </summary>
        public bool OpenEventAfterCreation
        {
            get => _calendarSettings.OpenEventAfterCreation;
            set => SetProperty(ref _openEventAfterCreation, value,
                () => _calendarSettings.OpenEventAfterCreation = value);
        }

        public bool AskIfAddManually
        {
            get => _calendarSettings.AskIfAddManually;
            set => SetProperty(ref _askIfAddManually, value,
                () => _calendarSettings.AskIfAddManually = value);
        }

        /// <summary>
        /// Convert.ToInt32 on a decimal rounds to the nearest integer with ties to even: 30.5 is
        /// saved as 30 minutes, 31.5 as 32.
        /// </summary>
        public decimal DefaultEventDuration
        {
            get => _defaultEventDuration;
            set => SetProperty(ref _defaultEventDuration, value,
                () => _calendarSettings.DefaultEventDurationMinutes = Convert.ToInt32(value));
        }

        #endregion Properties

        #region Commands
        public DelegateCommand ManageCalendarsCommand =>
            _manageCalendarsCommand ?? (_manageCalendarsCommand = new DelegateCommand(async () => await NavigationService.NavigateToAsync(NavigationConstants.CalendarListPage)));

        public DelegateCommand DeleteUserCalendarItemsCommand =>
           _deleteUserCalendarItemsCommand ?? (_deleteUserCalendarItemsCommand = new DelegateCommand(async () => await _DeleteUserCalendarItemsCommandExecute()));

        /// <summary>
        /// Unlinks all user calendar items after confirmation; the busy indicator has empty text
        /// and is cleared only after the failure or success dialog call returns.
        /// </summary>
        private async Task _DeleteUserCalendarItemsCommandExecute()
        {
            if (await ShowDialogAsync(
                Localizer.GetText("Dlg_Warning"),
                Localizer.GetText("Dlg_CalendarEventsUnlink"),
                Localizer.GetText("Dlg_OK"),
                Localizer.GetText("Btn_Cancel")))
            {
                SetIsBusy("");
                var result = await _calendarService.DeleteAllUserCalendarItemsAsync();
                if (result.IsFailed)
                {
                    await ShowResultAsync(result);
                }
                else
                {
                    await ShowSuccessAsync(Localizer.GetText("Dlg_CalendarEventsUnliked"));
                }
                SetIsNotBusy();
            }

        }

        #endregion Commands

        #region Override/Event Functions
        public override Task InitializeAsync(INavigationParameters parameters)
        {
            return Task.CompletedTask;
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            var settingModels = NavigationService.GetParameterValue<List<SettingDisplayGroup<Interfaces.Settings.ISettingDisplayItem>>>(parameters);

            if (settingModels != null)
            {
                // SettingItems is replaced only when at least one passed group is visible, so
                // HasSettingItems becomes true here; otherwise the previous items and flag stay as
                // they were.
                if (settingModels.Any(t => t.Value.IsVisible))
                {
                    SettingItems.Reset(settingModels.Where(t => t.Value.IsVisible));
                    HasSettingItems = SettingItems.Any();
                }
            }

            await _InitValuesAsync();
        }

        #endregion

        #region Private funcitons
        /// <summary>
        /// Runs synchronously. The toggle fields are set directly so no callback writes to the
        /// settings; the duration goes through its setter to raise a change notification, and its
        /// callback writes the rounded value back only if it differs from the field.
        /// </summary>
        private Task _InitValuesAsync()
        {
            _openEventAfterCreation = _calendarSettings.OpenEventAfterCreation;
            _askIfAddManually = _calendarSettings.AskIfAddManually;
            DefaultEventDuration = _calendarSettings.DefaultEventDurationMinutes;
            return Task.CompletedTask;
        }

        #endregion
    }
}
