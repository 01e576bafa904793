/*
 * Colours a stock quantity from the app resources by whether material is missing.
 */
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Error colour for a stock quantity that does not cover the need.
    /// </summary>
    public class StockListIsMaterialMissingBoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true gives OnErrorColor; false, null or a non-bool value give
            // PrimaryTextColor, so an unknown state is not shown as an error.
            return value is bool isMissing && isMissing
                ? StyleHelper.TryGetResourceValue<Color>("OnErrorColor")
                : StyleHelper.TryGetResourceValue<Color>("PrimaryTextColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
