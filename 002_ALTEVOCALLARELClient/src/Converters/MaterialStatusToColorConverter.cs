/*
 * Maps a MaterialStatus to a colour from the app resources. Confirmed gets the confirmed colour,
 * and every other status, NotConfirmed included, gets the not-confirmed colour.
 */
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class MaterialStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws on a null value instead of reaching the default branch.
            switch ((MaterialStatus)value)
            {

                case MaterialStatus.Confirmed:
                    return StyleHelper.TryGetResourceValue<Color>("MaterialConfirmedColor");
                case MaterialStatus.NotConfirmed:
                default:
                    return StyleHelper.TryGetResourceValue<Color>("MaterialNotConfirmedColor");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
