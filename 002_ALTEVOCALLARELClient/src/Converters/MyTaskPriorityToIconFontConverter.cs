/*
 * Gives a task row its priority glyph, and only Low and High get one.
 */
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Glyph of a task's priority; only low and high get one.
    /// </summary>
    public class MyTaskPriorityToIconFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed to IndmPriority, so a null binding value throws.
            switch ((IndmPriority)value)
            {
                case IndmPriority.Low:
                    return "\uE5DB";
                case IndmPriority.High:
                    return "\uE645";
                default:
                    // Every other priority gets an empty string, so the label shows nothing and
                    // the colour from the colour converter has no visible effect.
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
