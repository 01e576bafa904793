/*
 * Picks the display color for an IndmActivityStatus. Created, Sent and Done read named colors from
 * the style resources via StyleHelper, and every other status falls back to yellow. ConvertBack
 * returns null, so the binding works one-way.
 */
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Activity;
using ALTEVO.CALLAREL.Client.Styles;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class ActivityStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            IndmActivityStatus IndmActivityStatus = (IndmActivityStatus)value;
            // This is the fallback for any status without a resource key; it is set before the
            // switch and returned only from the default branch.
            Color defaultColor = Color.Yellow;
            switch (IndmActivityStatus)
            {
                case IndmActivityStatus.Created:
                    return StyleHelper.TryGetResourceValue<Color>("ActivityStateCreatedColor");
                case IndmActivityStatus.Sent:
                    return StyleHelper.TryGetResourceValue<Color>("ActivityStateSentColor");
                case IndmActivityStatus.Done:
                    return StyleHelper.TryGetResourceValue<Color>("ActivityStateDoneColor");
                default:
                    return defaultColor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            null;
    }
}
