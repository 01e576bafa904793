using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Shows a time difference with its sign.
    /// </summary>
    public class TimeSpanToSignedStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TimeSpan timeSpan))
            {
                return string.Empty;
            }

            // Zero gets a plus sign.
            string sign = timeSpan < TimeSpan.Zero ? "-" : "+";
            timeSpan = timeSpan.Duration();
            // Hours are not wrapped at 24, and seconds are dropped. For example, minus 26 h 5 min
            // 40 s gives "-26:05".
            return $"{sign}{(int)timeSpan.TotalHours}:{timeSpan.Minutes:00}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
