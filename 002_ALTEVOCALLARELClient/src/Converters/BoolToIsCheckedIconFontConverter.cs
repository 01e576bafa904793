/*
 * Maps a nullable bool to a checkbox glyph, with one glyph for null, one for true and one for
 * false, which gives a three-state display. Any non-null value that is not a bool throws on the
 * cast.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class BoolToIsCheckedIconFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "\uE909";
            }

            bool isChecked = (bool)value;

            if (isChecked == true)
            {
                return "\uE834";
            }

            return "\uE3C6";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
