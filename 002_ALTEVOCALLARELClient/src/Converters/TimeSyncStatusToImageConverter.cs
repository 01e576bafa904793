using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Time;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Glyph of a time tracking event's sync state.
    /// </summary>
    public class TimeSyncStatusToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an IndmTimeSyncStatus. Null throws on unboxing.
            switch ((IndmTimeSyncStatus)value)
            {
                case IndmTimeSyncStatus.Offline:
                    return "\uE2C1";
                case IndmTimeSyncStatus.Sent:
                    return "\uE2C3";
                case IndmTimeSyncStatus.Processed:
                    return "\uE2BF";
                default:
                    // Any other sync status, including members added to the enum, gets this glyph
                    // rather than none.
                    return "\uE629";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
