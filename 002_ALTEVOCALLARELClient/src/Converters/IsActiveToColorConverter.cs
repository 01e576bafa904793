/*
 * Picks a colour from the app resources for a filter or sort control, depending on whether it is
 * active.
 */
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Primary colour for an active filter or sort, the icon colour otherwise.
    /// </summary>
    public class IsActiveToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true selects PrimaryColor; false, null or a non-bool value give
            // IconFontColor, both looked up by key through StyleHelper.TryGetResourceValue.
            return value is bool isActive && isActive
                ? StyleHelper.TryGetResourceValue<Color>("PrimaryColor")
                : StyleHelper.TryGetResourceValue<Color>("IconFontColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
