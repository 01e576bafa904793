using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Time;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Glyph of a time tracking event: check in, check out, or a pause.
    /// </summary>
    public class TimeTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an IndmTimeType. Null throws on unboxing.
            switch ((IndmTimeType)value)
            {
                case IndmTimeType.CheckIn:
                    return "\uE890";
                case IndmTimeType.CheckOut:
                    return "\uE879";
                default:
                    // Every type except check in and check out gets this glyph, so a new event
                    // type would show like a pause.
                    return "\uE034";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
