using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Glyph of a checklist item's usage type.
    /// </summary>
    public class UsageTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an IndmUsageType. Null throws on unboxing.
            switch ((IndmUsageType)value)
            {
                case IndmUsageType.External:
                    return "\uE80B";
                case IndmUsageType.Internal:
                    return "\uE0AF";
                case IndmUsageType.Personal:
                    return "\uE7FD";
                default:
                    // Any other usage type yields an empty string, so no glyph appears for it.
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
