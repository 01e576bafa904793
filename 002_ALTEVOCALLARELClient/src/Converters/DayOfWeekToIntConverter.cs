/*
 * Expects a CultureInfo rather than a day, and returns that culture's first day of the week as a
 * number from Sunday 0 to Saturday 6. Any other value gives 0, which is Sunday.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class DayOfWeekToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is CultureInfo cultureInfo)
                return (int)cultureInfo.DateTimeFormat.FirstDayOfWeek;

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
