/*
 * Picks a text colour from the app resources that stands out against a bound background Color by
 * weighting its red, green and blue channels. Any value that is not a Color gets the light text
 * colour.
 */
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class ContrastColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Channels are doubles from 0 to 1. Pure blue scores 0.0722 and gets light text, while
            // pure green scores 0.7152 and gets dark text.
            if (value is Color color)
            {
                // Luma-based contrast: light text on dark colours, dark text on light colours
                return (0.2126 * color.R + 0.7152 * color.G + 0.0722 * color.B) <= 0.4 ? StyleHelper.TryGetResourceValue<Color>("MyTaskCardOperationTypeTextColorLight") : StyleHelper.TryGetResourceValue<Color>("MyTaskCardOperationTypeTextColorDark");
            }

            return StyleHelper.TryGetResourceValue<Color>("MyTaskCardOperationTypeTextColorLight");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
