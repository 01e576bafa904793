using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colour by working time status: not confirmed until the time is finished.
    /// </summary>
    public class WorkingTimeStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a WorkingTimeStatus other than Finished gets the not-confirmed colour. Null or
            // any other value gets the confirmed colour.
            return value is WorkingTimeStatus status && status != WorkingTimeStatus.Finished
                ? StyleHelper.TryGetResourceValue<Color>("MaterialNotConfirmedColor")
                : StyleHelper.TryGetResourceValue<Color>("MaterialConfirmedColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
