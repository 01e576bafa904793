/*
 * Wraps a date picker declared in XAML as ThisDatePicker and exposes bindable minimum, maximum,
 * date, format and culture properties. Minimum and maximum values go straight to ThisDatePicker.
 * Date, FormatString and Culture all feed one shared helper, _GetDateString, which rebuilds
 * FormattedText whenever any of the three changes. FormattedText is a plain field-backed property
 * that raises its own change notification. Setting Date also raises ValueChanged, so code can
 * react without a binding.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomDatePicker
    {
        #region Commons

        DateTime _date;
        /// <summary>
        /// Cache behind FormattedText, compared before each assignment so a change notification is
        /// raised only when the rendered string actually differs.
        /// </summary>
        string _formattedText;

        #endregion

        #region Constructor

        public CustomDatePicker() => InitializeComponent();

        #endregion

        #region MinimumDate

        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(
                nameof(MinimumDate),
                typeof(DateTime),
                typeof(CustomDatePicker),
                default(DateTime),
                propertyChanged: OnMinimumDateChanged);

        public DateTime MinimumDate
        {
            get { return (DateTime)GetValue(MinimumDateProperty); }
            set { SetValue(MinimumDateProperty, value); }
        }

        /// <summary>
        /// Copies the new minimum straight onto ThisDatePicker; the formatted text does not depend
        /// on it, so nothing is re-rendered.
        /// </summary>
        static void OnMinimumDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == oldValue)
                return;

            (bindable as CustomDatePicker).ThisDatePicker.MinimumDate =
                    (DateTime)newValue;
        }

        #endregion

        #region MaximumDate

        public static readonly BindableProperty MaximumDateProperty =
            BindableProperty.Create(
                nameof(MaximumDate),
                typeof(DateTime),
                typeof(CustomDatePicker),
                default(DateTime),
                propertyChanged: OnMaximumDateChanged);

        public DateTime MaximumDate
        {
            get { return (DateTime)GetValue(MaximumDateProperty); }
            set { SetValue(MaximumDateProperty, value); }
        }

        static void OnMaximumDateChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == oldValue)
                return;

            // 최대 날짜에 default(0001-01-01 00:00:00)값 적용하면
            // The maximum date must not be smaller than..오류 발생하여
            // default 값이면 무시
            if ((DateTime)newValue == DateTime.MinValue)
            {
                // Because of this early return, resetting MaximumDate to its default leaves
                // ThisDatePicker's previous maximum in place.
                return;
            }

            (bindable as CustomDatePicker).ThisDatePicker.MaximumDate = (DateTime)newValue;
        }

        #endregion

        #region FormatString

        public static readonly BindableProperty FormatStringProperty =
            BindableProperty.Create(
                nameof(FormatString),
                typeof(string),
                typeof(CustomDatePicker),
                default(string),
                propertyChanged: OnFormatStringChanged);

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        /// <summary>
        /// Re-renders with the new format but the current Date and Culture, so format and culture
        /// can be set in either order and the text reflects both.
        /// </summary>
        static void OnFormatStringChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == oldValue)
                return;

            (bindable as CustomDatePicker).FormattedText =
                _GetDateString(
                    (bindable as CustomDatePicker).Date,
                    newValue as string,
                    (bindable as CustomDatePicker).Culture);
        }

        #endregion

        #region Culture

        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(
                nameof(Culture),
                typeof(CultureInfo),
                typeof(CustomDatePicker),
                default(CultureInfo),
                propertyChanged: OnCultureChanged);

        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>
        /// Mirrors OnFormatStringChanged: the new culture is combined with the current Date and
        /// FormatString.
        /// </summary>
        static void OnCultureChanged(
            BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue == oldValue)
                return;

            (bindable as CustomDatePicker).FormattedText =
                _GetDateString(
                    (bindable as CustomDatePicker).Date,
                    (bindable as CustomDatePicker).FormatString,
                    newValue as CultureInfo);
        }

        #endregion

        #region DateTime

        /// <summary>
        /// Registered under the name "DateTime" rather than the CLR property name. It is two-way,
        /// so a changed date flows back to the bound source. The callback routes values that arrive
        /// through a binding, which bypass the CLR setter, into the Date setter. This way,
        /// formatting and ValueChanged run whether the value comes from a binding or from code.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(
                "DateTime",
                typeof(DateTime),
                typeof(CustomDatePicker),
                default(DateTime),
                BindingMode.TwoWay,
                propertyChanged: (bindable, value, newValue) =>
                {
                    // Check for the equality will stop any recursion issues that cannot be handled
                    if (value != newValue)
                        (bindable as CustomDatePicker).Date = (DateTime)newValue;
                });

        public DateTime Date
        {
            get
            {
                return (DateTime)GetValue(DateProperty);
            }
            set
            {
                _date = value;

                SetValue(DateProperty, value);

                // Reads back through the getter, which now returns the value just stored, and
                // formats it with the current FormatString and Culture.
                FormattedText = _GetDateString(Date, FormatString, Culture);

                OnPropertyChanged(nameof(Date));

                // Raised after FormattedText is updated, so handlers that read it already see the
                // new text.
                ValueChanged?.Invoke(this, new EventArgs());

            }
        }

        #endregion

        #region FormattedText

        public string FormattedText
        {
            get { return _formattedText; }
            set
            {
                // Skipping equal strings avoids redundant notifications when Date is reassigned
                // and formats to the same text.
                if (value != _formattedText)
                {
                    _formattedText = value;

                    OnPropertyChanged(nameof(FormattedText));
                }
            }
        }

        #endregion

        #region ValueChanged

        public event EventHandler<EventArgs> ValueChanged;

        #endregion

        /// <summary>
        /// For example, a null or empty FormatString falls back to DateTimeStringFormats.LongDate,
        /// so the text is never built from an empty format.
        /// </summary>
        static string _GetDateString(DateTime date, string formatString, CultureInfo cultureInfo)
        {
            // 포맷 문자열이 설정되지 않으면 Default 값 할당
            var formatter = string.IsNullOrEmpty(formatString) ?
                DateTimeStringFormats.LongDate :
                formatString;

            // With no Culture set, ToString without a provider formats with the current thread
            // culture. Otherwise the given culture supplies month names and separators.
            return cultureInfo == null ?
                date.ToString(formatter) :
                date.ToString(formatter, cultureInfo);
        }
    }
}
