/*
 * Gives each task its status glyph: Created, Started, Finished, Rejected and Impediment each have
 * their own glyph.
 */
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Glyph of a task's status.
    /// </summary>
    public class MyTaskStatusToIconFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed IndmConfirmationStatus, because unboxing a null value
            // throws.
            switch ((IndmConfirmationStatus)value)
            {
                case IndmConfirmationStatus.Created:
                    return "\uE40C";
                case IndmConfirmationStatus.Started:
                    return "\uE039";
                case IndmConfirmationStatus.Finished:
                    return "\uE86C";
                case IndmConfirmationStatus.Rejected:
                    return "\uE5C9";
                case IndmConfirmationStatus.Impediment:
                    return "\uE14B";
                default:
                    // Any status not listed above shows no glyph, because the label text becomes
                    // empty.
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
