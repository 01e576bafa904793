// Stand-in for Syncfusion.SfCalendar.XForms: SfCalendar as a date picker for the selected date. It shows one month
// at a time (VisibleDates); NavigateTo and MoveToDate move to the month of a date and raise MonthChanged. Only a
// user's pick (the picker's date when the user leaves it) raises SelectionChanged, never a date set by code or binding.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum ViewMode
    {
        Month
    }

    public enum SelectionMode
    {
        SingleSelection
    }

    public class MonthChangedEventArgs : EventArgs
    {
    }

    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfCalendar)b).OnSelectedDateChanged((DateTime?)o, (DateTime?)n));

        public static readonly BindableProperty MoveToDateProperty =
            BindableProperty.Create(nameof(MoveToDate), typeof(DateTime), typeof(SfCalendar), DateTime.Today, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfCalendar)b).NavigateTo((DateTime)n));

        public static readonly BindableProperty MinDateProperty =
            BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(SfCalendar), DateTime.MinValue, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfCalendar)b)._picker.MinimumDate = (DateTime)n);

        /// <summary>
        /// Stored but never read in this stub, unlike Syncfusion's SfCalendar, which shows month
        /// and day names in this culture.
        /// </summary>
        public static readonly BindableProperty LocaleProperty =
            BindableProperty.Create(nameof(Locale), typeof(CultureInfo), typeof(SfCalendar), CultureInfo.CurrentCulture, BindingMode.TwoWay);

        /// <summary>
        /// Stored but never read in this stub, unlike Syncfusion's SfCalendar, which starts each
        /// week row of the month view on this day.
        /// </summary>
        public static readonly BindableProperty FirstDayofWeekProperty =
            BindableProperty.Create(nameof(FirstDayofWeek), typeof(int), typeof(SfCalendar), 0, BindingMode.TwoWay);

        private readonly DatePicker _picker = new DatePicker();

        public SfCalendar()
        {
            _picker.Unfocused += (s, e) => OnPicked(_picker.Date);
            Content = _picker;
            NavigateTo(DateTime.Today);
        }

        public event EventHandler<Xamarin.Forms.SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<MonthChangedEventArgs> MonthChanged;

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public DateTime MoveToDate
        {
            get => (DateTime)GetValue(MoveToDateProperty);
            set => SetValue(MoveToDateProperty, value);
        }

        public DateTime MinDate
        {
            get => (DateTime)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public CultureInfo Locale
        {
            get => (CultureInfo)GetValue(LocaleProperty);
            set => SetValue(LocaleProperty, value);
        }

        public int FirstDayofWeek
        {
            get => (int)GetValue(FirstDayofWeekProperty);
            set => SetValue(FirstDayofWeekProperty, value);
        }

        public ViewMode ViewMode { get; set; }

        public SelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Ignored in this stub, which has no navigation buttons, unlike Syncfusion's SfCalendar,
        /// which shows previous and next month buttons when this is set.
        /// </summary>
        public bool ShowNavigationButtons { get; set; }

        public List<DateTime> VisibleDates { get; private set; }

        public void NavigateTo(DateTime date)
        {
            var month = new DateTime(date.Year, date.Month, 1);
            if (VisibleDates?.First() == month)
            {
                return;
            }
            VisibleDates = Enumerable.Range(0, DateTime.DaysInMonth(month.Year, month.Month)).Select(d => month.AddDays(d)).ToList();
            MonthChanged?.Invoke(this, new MonthChangedEventArgs());
        }

        private void OnSelectedDateChanged(DateTime? oldDate, DateTime? newDate)
        {
            if (newDate != null)
            {
                _picker.Date = newDate.Value;
            }
        }

        private void OnPicked(DateTime date)
        {
            DateTime? oldDate = SelectedDate;
            SelectedDate = date;
            // The handlers take Xamarin.Forms' SelectionChangedEventArgs, whose constructor is not public.
            var args = (Xamarin.Forms.SelectionChangedEventArgs)Activator.CreateInstance(typeof(Xamarin.Forms.SelectionChangedEventArgs),
                BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { oldDate, (DateTime?)date }, null);
            SelectionChanged?.Invoke(this, args);
        }
    }
}
