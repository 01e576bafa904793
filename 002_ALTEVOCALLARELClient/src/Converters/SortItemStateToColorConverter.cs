/*
 * Colours a sort option from the app resources, highlighting the active one.
 */
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Highlights the active sort item.
    /// </summary>
    public class SortItemStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives PrimaryColor; false, null or a non-bool value give
            // SecondaryTextColor, where IsActiveToColorConverter falls back to IconFontColor
            // instead.
            return value is bool isActive && isActive
                ? StyleHelper.TryGetResourceValue<Color>("PrimaryColor")
                : StyleHelper.TryGetResourceValue<Color>("SecondaryTextColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
