/*
 * Chooses the glyph for a group's expand toggle from its expanded state.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Expand-less glyph for an expanded group, expand-more glyph otherwise.
    /// </summary>
    public class IsExpandToIconFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives the first glyph; false, null or a non-bool value give the
            // second, so an unknown state is shown as collapsed.
            return value is bool isExpand && isExpand ? "\uE5CE" : "\uE5CF";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
