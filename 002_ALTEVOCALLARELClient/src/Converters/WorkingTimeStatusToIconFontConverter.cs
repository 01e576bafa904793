using ALTEVO.CALLAREL.Client.Models;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Glyph by working time status: a clock until the time is finished, then a tick.
    /// </summary>
    public class WorkingTimeStatusToIconFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is WorkingTimeStatus status && status != WorkingTimeStatus.Finished ? "\uE8B5" : "\uE86C";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
