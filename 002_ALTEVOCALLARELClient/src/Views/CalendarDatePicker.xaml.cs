/*
 * Wraps a Syncfusion calendar in a popup so it works as a date picker whose committed value is the
 * bindable Date, shown to the user as FormattedText. Bindable property callbacks copy host values
 * into plain notifying properties (MinDate, MaxDate, SelectedDate, FormattedText), and the popup's
 * binding context is the control itself. OpenPopup shows the popup, and a calendar selection
 * change, a day tap or the go-to-today command then commits the choice into Date and closes it.
 * Date raises ValueChanged, the _isOpening flag spares the popup from the first close after
 * opening, and Destroy releases it.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.Commands;
using Prism.Navigation;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarDatePicker : ContentView, IDestructible
    {
        #region Fields
        /// <summary>
        /// Set by OpenPopup and cleared by the first opening event, selection change or day tap;
        /// while set, the next selection change or day tap still updates Date but leaves the popup
        /// open.
        /// </summary>
        private       bool              _isOpening;
        private       DateTime          _minDate;
        private       DateTime          _maxDate;
        /// <summary>
        /// Last value written through the Date setter; the setter compares against it rather than
        /// GetValue so it can stop re-entry from DateProperty's callback.
        /// </summary>
        private       DateTime          _date;
        private       DateTime          _selectedDate;
        private       string            _formattedText;
        private       DelegateCommand   _dayTappedCommand;
        /// <summary>
        /// Captured when the calendar's binding context changes; stays null before that, and
        /// go-to-today then skips calendar navigation.
        /// </summary>
        private       SfCalendar        _calendar;
        private       DelegateCommand   _goToTodayCommand;
        private       bool              _isTodayVisible;
        #endregion

        /// <summary>
        /// TwoWay bindable bounds whose callbacks mirror each new value into MinDate and MaxDate.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create("MinimumDate", typeof(DateTime), typeof(CalendarDatePicker), default(DateTime), BindingMode.TwoWay, propertyChanged: OnMinimumDateChanged);
        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create("MaximumDate", typeof(DateTime), typeof(CalendarDatePicker), default(DateTime), BindingMode.TwoWay, propertyChanged: OnMaximumDateChanged);
        public static readonly BindableProperty FormatStringProperty = BindableProperty.Create("FormatString", typeof(string), typeof(CalendarDatePicker), null, BindingMode.TwoWay, propertyChanged: OnFormatStringChanged);
        public static readonly BindableProperty CultureProperty = BindableProperty.Create("Culture", typeof(CultureInfo), typeof(CalendarDatePicker), null, BindingMode.TwoWay, propertyChanged: OnCultureChanged);
        /// <summary>
        /// Registered under the name "DateTime" as TwoWay, so the host's date is shown and the host
        /// receives changes. Any value that reaches it is routed through the Date setter, which
        /// keeps SelectedDate and FormattedText in step.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create("DateTime", typeof(DateTime), typeof(CalendarDatePicker), default(DateTime), BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) =>
        {
            if (value != newValue)
                (bindable as CalendarDatePicker).Date = (DateTime)newValue;
        });

        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(CalendarDatePicker), null, BindingMode.TwoWay, propertyChanged: OnTitleChanged);

        public CalendarDatePicker()
        {
            InitializeComponent();
            // Bindings inside the popup resolve against this control's properties and commands
            // rather than the host's view model.
            popupLayout.BindingContext = this;
        }
        #region Methods
        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set 
            { 
                SetValue(MinimumDateProperty, value);
                // The property-changed callback already copies the value into MinDate, so this
                // second write hits MinDate's equality check and raises nothing.
                MinDate = MinimumDate;
            }
        }

        private static void OnMinimumDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                CalendarDatePicker calenderDatePicker = bindable as CalendarDatePicker;
                if (calenderDatePicker != null)
                {
                    calenderDatePicker.MinDate = (DateTime)newValue;
                }
            }
        }
        /// <summary>
        /// Plain-field copy of MinimumDate that raises PropertyChanged only when the value really
        /// changes.
        /// </summary>
        public DateTime MinDate
        {
            get { return _minDate; }
            set
            {
                if (_minDate == value)
                    return;

                _minDate = value;
                OnPropertyChanged(nameof(MinDate));
            }
        }

        public DateTime MaximumDate
        {
            get { return (DateTime)GetValue(MaximumDateProperty); }
            set
            {
                SetValue(MaximumDateProperty, value);
                MaxDate = MaximumDate;
            }
        }

        private static void OnMaximumDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                CalendarDatePicker calenderDatePicker = bindable as CalendarDatePicker;
                if (calenderDatePicker != null)
                {
                    calenderDatePicker.MaxDate = (DateTime)newValue;
                }
            }
        }
        /// <summary>
        /// Plain-field copy of MaximumDate with the same equality guard as MinDate.
        /// </summary>
        public DateTime MaxDate
        {
            get { return _maxDate; }
            set
            {
                if (_maxDate == value)
                    return;

                _maxDate = value;
                OnPropertyChanged(nameof(MaxDate));
            }
        }
        /// <summary>
        /// Reformats the current Date with the new format and the current Culture, so FormattedText
        /// updates without Date changing.
        /// </summary>
        private static void OnFormatStringChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                (bindable as CalendarDatePicker).FormattedText = _GetDateString((bindable as CalendarDatePicker).Date, newValue as string, (bindable as CalendarDatePicker).Culture);
            }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// Same as the format callback but with the new culture and the current format.
        /// </summary>
        private static void OnCultureChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                (bindable as CalendarDatePicker).FormattedText = _GetDateString((bindable as CalendarDatePicker).Date, (bindable as CalendarDatePicker).FormatString, newValue as CultureInfo);
            }
        }

        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }
        /// <summary>
        /// A null or empty format falls back to DateTimeStringFormats.LongDate, and a null culture
        /// makes ToString use the current thread culture. Example: formatString null and
        /// cultureInfo null yield date.ToString(DateTimeStringFormats.LongDate).
        /// </summary>
        private static string _GetDateString(DateTime date, string formatString, CultureInfo cultureInfo)
        {
            string format = string.IsNullOrEmpty(formatString) ? DateTimeStringFormats.LongDate : formatString;

            if (cultureInfo == null)
            {
                return date.ToString(format);
            }
            else
            {
                return date.ToString(format, cultureInfo);
            }
        }

        public DateTime Date
        {
            get { return (DateTime)GetValue(DateProperty); }
            set
            {
                if (_date == value)
                    return;

                // _date is updated before SetValue because SetValue fires DateProperty's callback,
                // which calls this setter again; the equality check above then returns and ends
                // the recursion.
                _date = value;
                SetValue(DateProperty, value);
                SelectedDate = Date;
                FormattedText = _GetDateString(Date, FormatString, Culture);
                // Raised last, after SelectedDate and FormattedText already hold the new value, so
                // handlers see consistent state.
                ValueChanged?.Invoke(this, new EventArgs());
            }
        }
        /// <summary>
        /// Working selection kept apart from Date; DayTappedCommandExecute copies it into Date, and
        /// the go-to-today command sets it to today.
        /// </summary>
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (_selectedDate == value)
                    return;

                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }
        public string FormattedText
        {
            get { return _formattedText; }
            set
            {
                if (value != _formattedText)
                {
                    _formattedText = value;
                    OnPropertyChanged(nameof(FormattedText));
                }
            }
        }

        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue)
            {
                (bindable as CalendarDatePicker).Title = (string)newValue;
            }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
      
        public event EventHandler<EventArgs> ValueChanged;
     
        private void Button_OnClicked(object sender, EventArgs e)
        {
            OpenPopup();
        }
        public void OpenPopup()
        {
            // Raised before Show so the first selection change or day tap after opening does not
            // close the popup, unless the opening event clears the flag first.
            _isOpening = true;
            popupLayout.Show();
        }
        private void Calendar_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is SfCalendar calendar)
            {
                // A null calendar selection falls back to today. Date is written before the flag
                // check, so even the suppressed first event commits the selection.
                if (Date != calendar.SelectedDate)
                {
                    Date = calendar.SelectedDate ?? DateTime.Today;
                }
            }

            if (_isOpening)
            {
                _isOpening = false;
                return;
            }

            // Closing clears both IsOpen and IsVisible on the layout.
            popupLayout.IsOpen = false;
            popupLayout.IsVisible = false;
        }

        private void PopupLayout_OnOpening(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            // Once the opening event has fired, the next selection change or day tap closes the
            // popup.
            if (_isOpening)
                _isOpening = false;
        }

        public DelegateCommand DayTappedCommand
        {
            get { return _dayTappedCommand ?? (_dayTappedCommand = new DelegateCommand(() => { DayTappedCommandExecute(); })); }
        }

        /// <summary>
        /// Commits SelectedDate into Date, which formats it and raises ValueChanged, then closes
        /// the popup under the same _isOpening rule as a selection change.
        /// </summary>
        private void DayTappedCommandExecute()
        {
            if (Date != SelectedDate)
            { 
                Date = SelectedDate; 
            }

            if (_isOpening)
            {
                _isOpening = false;
                return;
            }

            popupLayout.IsOpen = false;
            popupLayout.IsVisible = false;
        }
        /// <summary>
        /// Releases the popup's content template and drops the references; OpenPopup and the close
        /// paths dereference popupLayout, so no call may follow Destroy.
        /// </summary>
        public void Destroy()
        {
            PopupViewView.ContentTemplate = null;
            PopupViewView = null;
            popupLayout.IsOpen = false;
            popupLayout = null;
        }

        private void SfCalendar_OnBindingContextChanged(object sender, EventArgs e)
        {
            if (sender is SfCalendar sfCalendar)
            {
                _calendar = sfCalendar;
            }
        }

        /// <summary>
        /// Only moves the calendar to today's month; unlike GoToTodayCommand it changes neither
        /// SelectedDate nor Date and leaves the popup open.
        /// </summary>
        private void GoToTodayButton_OnClicked(object sender, EventArgs e)
        {
            if (_calendar != null)
            {
                _calendar.ViewMode = ViewMode.Month;
                _calendar.NavigateTo(DateTime.Today);
            }
        }

        private void SfCalendar_OnMonthChanged(object sender, MonthChangedEventArgs e)
        {
            if (sender is SfCalendar calendar)
            {
                // DateTime.Today has a zero time part, so this matches only a visible date at
                // midnight; a null VisibleDates gives a null result, which counts as not visible.
                var result =  calendar.VisibleDates?.ToList()?.Contains(DateTime.Today);
                if (result == true)
                {
                    IsTodayVisible = true;
                }
                else
                {
                    IsTodayVisible = false;
                }
            }
        }

        public bool IsTodayVisible
        {
            get { return _isTodayVisible; }
            // No equality guard, so PropertyChanged is raised on every month change even when the
            // value is unchanged.
            set 
            { 
                _isTodayVisible = value;
                OnPropertyChanged(nameof(IsTodayVisible));
            }
        }

        #endregion

        #region Commands
        public DelegateCommand GoToTodayCommand
        {
            get { return _goToTodayCommand ?? (_goToTodayCommand = new DelegateCommand(_GoToTodayCommandExecute)); }
        }

        /// <summary>
        /// Navigates and selects today when the calendar is known, then commits through
        /// DayTappedCommandExecute; with no calendar captured, the existing SelectedDate is
        /// committed instead.
        /// </summary>
        private void _GoToTodayCommandExecute()
        {
            if (_calendar != null)
            {
                _calendar.ViewMode = ViewMode.Month;
                _calendar.NavigateTo(DateTime.Today);
                SelectedDate = DateTime.Today;
            }
            DayTappedCommandExecute();
        }
        #endregion
    }
}
