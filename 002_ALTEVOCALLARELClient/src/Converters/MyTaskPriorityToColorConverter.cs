/*
 * Colours a task's priority glyph from the app resources: Low and High each have their own colour,
 * and every other priority gets a default colour.
 */
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colour of a task's priority glyph.
    /// </summary>
    public class MyTaskPriorityToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast unboxes the value, so a null binding value throws here instead of getting
            // the default colour.
            switch ((IndmPriority)value)
            {
                case IndmPriority.Low:
                    return StyleHelper.TryGetResourceValue<Color>("MyTaskPriorityLowColor");
                case IndmPriority.High:
                    return StyleHelper.TryGetResourceValue<Color>("MyTaskPriorityHighColor");
                // Every priority other than Low and High shares this one resource.
                default:
                    return StyleHelper.TryGetResourceValue<Color>("MyTaskPriorityDefaultColor");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
