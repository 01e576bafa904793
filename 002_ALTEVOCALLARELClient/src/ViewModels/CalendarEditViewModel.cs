/*
 * Backs a page that either creates a new device calendar or edits an existing one, depending on
 * whether a calendar arrives as a navigation parameter. OnNavigatedTo fills in the name, builds
 * the colour palette, attaches the name rule and runs validation once. The result is stored in
 * IsValid, which enables or disables SaveItemCommand. Tapping a colour leaves only the tapped item
 * selected. Saving sends either a create or an update to ICalendarService and then returns to the
 * previous page. The _calendar field is what both saving and palette building check to tell edit
 * mode from create mode.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.ObjectModel;
using Color = System.Drawing.Color;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels
{
    public class CalendarEditViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only when a calendar was passed in. Non-null means edit mode for both saving and the
        /// palette; null means saving creates a new calendar.
        /// </summary>
        private Plugin.CrossCalendar.Abstractions.Calendar _calendar;

        private ICalendarService CalendarService { get; }

        private ValidatableObject<string> _calendarName = new ValidatableObject<string>();

        private ObservableCollection<ColorItem> _colors = new ObservableCollection<ColorItem>();

        /// <summary>
        /// Holds the result of the last name validation. SaveItemCommand uses it as its CanExecute,
        /// so Save stays disabled while the name fails its rules.
        /// </summary>
        private bool _isValid;

        private DelegateCommand _validateNameCommand;

        private DelegateCommand _saveItemCommand;

        private DelegateCommand _cancelItemCommand;

        private DelegateCommand<ColorItem> _colorItemTapCommand;

        public ValidatableObject<string> CalendarName
        {
            get { return _calendarName; }
            set
            {
                SetProperty(ref _calendarName, value);
            }
        }

        public ObservableCollection<ColorItem> Colors
        {
            get { return _colors; }
            set
            {
                SetProperty(ref _colors, value);
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                SetProperty(ref _isValid, value);
            }
        }

        //---GET EXPRESSION---

        public bool IsCalendarsColorsVisible
        {
            get
            {
                // The colour picker is hidden on UWP and shown on every other platform.
                return Device.RuntimePlatform != Device.UWP;
            }
        }

        //---COMMANDS---

        public DelegateCommand ValidateNameCommand
        {
            get { return _validateNameCommand ?? (_validateNameCommand = new DelegateCommand(ValidateNameCommandExecute)); }
        }

        public DelegateCommand SaveItemCommand
        {
            get { return _saveItemCommand ?? (_saveItemCommand = new DelegateCommand(async () => await _SaveItemCommandExecute()).ObservesCanExecute(() => IsValid)); }
        }

        public DelegateCommand CancelItemCommand
        {
            get { return _cancelItemCommand ?? (_cancelItemCommand = new DelegateCommand(async () => await _CancelItemCommandExecute())); }
        }

        public DelegateCommand<ColorItem> ColorItemTapCommand
        {
            get { return _colorItemTapCommand ?? (_colorItemTapCommand = new DelegateCommand<ColorItem>(a => _ColorItemTapCommandExecute(a))); }
        }

        //---CONSTRUCTOR---
        public CalendarEditViewModel(BaseServices baseServices, ICalendarService calendarService) : base(baseServices)
        {
            Ensure.NotNull(calendarService);
            CalendarService = calendarService;
        }

        //---METHODS---
        private void _ColorItemTapCommandExecute(ColorItem colorItem)
        {
            // Selects the tapped item and then clears every other item in Colors, so only one
            // colour stays selected. Saving reads the first selected entry.
            colorItem.IsSelected = true;
            foreach (ColorItem col in Colors)
            {
                if (col != colorItem)
                {
                    col.IsSelected = false;
                }

            }
        }


        /// <summary>
        /// Executed when calendar save changes
        /// </summary>
        /// <returns></returns>
        private async Task _SaveItemCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Save", logLevel: LogLevel.Information);
            // Takes the first selected palette entry. If Colors is null or nothing is selected,
            // LightBlue is used instead.
            Color selectedColor = Colors?.FirstOrDefault(t => t.IsSelected)?.SystemColor ?? Color.LightBlue;

            FluentResults.Result createResult;
            // In create mode the service returns a typed result. ToResult reduces it so both
            // branches end with one FluentResults.Result.
            if (_calendar == null)
            {
                createResult = (await CalendarService.CreateCalendarAsync(CalendarName.Value, selectedColor)).ToResult();
            }
            else
            {
                // In edit mode the passed-in calendar object is changed in place before the
                // service is asked to persist it. That instance therefore carries the new name and
                // colour whatever the outcome.
                _calendar.Name = CalendarName.Value;
                _calendar.Color = selectedColor;
                createResult = await CalendarService.UpdateCalendarAsync(_calendar);
            }
            // A failure is shown to the user, but navigation back happens in both cases, so the
            // page is left even when saving failed.
            if (createResult.IsFailed)
            {
                await base.ShowResultAsync(createResult);
            }
            await NavigationService.NavigateBackAsync();
        }

        /// <summary>
        /// Executed when calendar changes canelled
        /// </summary>
        /// <returns></returns>
        private async Task _CancelItemCommandExecute()
        {
            Logger.LogActivity(AnalyticsName.Command, $"{GetType().Name} - Cancel", logLevel: LogLevel.Information);
            await NavigationService.NavigateBackAsync();
        }

        private string _GetSelectedCalendarColorHex()
        {
            return Colors?.FirstOrDefault(t => t.IsSelected)?.ColorHex;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // CalendarListViewModel passes a calendar when editing and none when adding. With no
            // calendar, the else branch fills in a localized default name.
            var calendar = NavigationService.GetParameterValue<Plugin.CrossCalendar.Abstractions.Calendar>(parameters);
            if (calendar != null)
            {
                _calendar = calendar;
                CalendarName.Value = calendar.Name;
            }
            else
            {
                CalendarName.Value = Localizer.GetText("Def_DefaultCalendarName");
            }
            // The palette is built after _calendar is set so that the current colour can lead the
            // list. Validation then runs once so IsValid matches the prefilled name before any
            // typing.
            _InitColors();
            _AddValidation();

            ValidateNameCommand.Execute();
        }

        private void ValidateNameCommandExecute()
        {
            IsValid = CalendarName.Validate();
        }

        private void _AddValidation()
        {
            // Rejects null or empty names with the localized message. Validate in
            // ValidateNameCommandExecute evaluates this rule.
            CalendarName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = Localizer.GetText("Vld_CalendarNameEmpty") });
        }

        private void _InitColors()
        {
            // Cleared first so that building the palette again replaces it instead of appending to
            // it.
            Colors.Clear();
            if (_calendar != null)
            {
                // In edit mode the calendar's current colour comes first and is selected, so
                // saving without a tap keeps that colour.
                Colors.Add(new ColorItem(_calendar.Color, true));
            }
            Colors.Add(new ColorItem("#c62828", false));
            Colors.Add(new ColorItem("#AD1457", false));
            Colors.Add(new ColorItem("#6A1B9A", false));
            Colors.Add(new ColorItem("#4527A0", false));
            Colors.Add(new ColorItem("#283593", false));
            Colors.Add(new ColorItem("#1565C0", false));
            Colors.Add(new ColorItem("#0277BD", false));
            Colors.Add(new ColorItem("#00838F", false));
            Colors.Add(new ColorItem("#00695C", false));
            Colors.Add(new ColorItem("#2E7D32", false));
            Colors.Add(new ColorItem("#558B2F", false));
            Colors.Add(new ColorItem("#9E9D24", false));
            Colors.Add(new ColorItem("#F9A825", false));
            Colors.Add(new ColorItem("#FF8F00", false));
            Colors.Add(new ColorItem("#EF6C00", false));
            Colors.Add(new ColorItem("#D84315", false));
            Colors.Add(new ColorItem("#4E342E", false));
            // Selects the first entry. When editing, this is the current colour; otherwise it is
            // the first fixed palette colour.
            Colors.First().IsSelected = true;
            // Notifies a change of the Colors property itself, in addition to the collection
            // events raised by each Add.
            RaisePropertyChanged(nameof(Colors));
        }
    }

}
