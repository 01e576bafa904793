using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colour by confirmation status.
    /// </summary>
    public class WorkingTimeStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is MaterialStatus status && status == MaterialStatus.NotConfirmed
                ? StyleHelper.TryGetResourceValue<Color>("MaterialNotConfirmedColor")
                : StyleHelper.TryGetResourceValue<Color>("MaterialConfirmedColor");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
