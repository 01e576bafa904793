/*
 * Feeds a character counter with the length of the bound text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Gives the number of characters typed so far.
    /// </summary>
    public class StringLengthToCharacterCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string value counts as 0 characters, so the counter starts at zero.
            return (value as string)?.Length ?? 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
