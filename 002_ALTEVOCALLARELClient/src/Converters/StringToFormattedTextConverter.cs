/*
 * Turns plain text into a FormattedString with a single span, for a label that is bound through
 * FormattedText.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Wraps a text in a FormattedString for Label.FormattedText.
    /// </summary>
    public class StringToFormattedTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formattedString = new FormattedString();
            // A null or non-string value gives an empty FormattedString rather than null, so the
            // label is cleared.
            if (value is string text)
            {
                formattedString.Spans.Add(new Span { Text = text });
            }

            return formattedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
