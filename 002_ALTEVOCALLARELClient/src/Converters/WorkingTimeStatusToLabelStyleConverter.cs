using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Header label style by confirmation status: secondary while not confirmed.
    /// </summary>
    public class WorkingTimeStatusToLabelStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is matched as a MaterialStatus. Only NotConfirmed gets the secondary
            // style, and null or any other type gets the primary style.
            return value is MaterialStatus status && status == MaterialStatus.NotConfirmed
                ? StyleHelper.TryGetResourceValue<Style>("ListViewHeaderSecondaryLabelStyle")
                : StyleHelper.TryGetResourceValue<Style>("ListViewHeaderPrimaryLabelStyle");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
