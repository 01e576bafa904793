/*
 * Flattens multi-line text into a single line for display.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Joins the lines of a text into one line.
    /// </summary>
    public class StringToOneLineStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // "\r\n" is replaced first so that it becomes one space rather than two; for example
            // "a\r\nb" becomes "a b". A null value stays null.
            return (value as string)?.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
