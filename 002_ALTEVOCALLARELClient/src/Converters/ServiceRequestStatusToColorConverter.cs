/*
 * Colours a service request by its IndmServiceRequestStatus, reusing the colour resources defined
 * for activity states.
 */
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colour of a service request by its status, in the colours of the activity states.
    /// </summary>
    public class ServiceRequestStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed to the enum, so a null binding value throws.
            switch ((IndmServiceRequestStatus)value)
            {
                case IndmServiceRequestStatus.Sent:
                    return StyleHelper.TryGetResourceValue<Color>("ActivityStateSentColor");
                case IndmServiceRequestStatus.Finished:
                    return StyleHelper.TryGetResourceValue<Color>("ActivityStateDoneColor");
                // Sent and Finished get their own colours, and every status not listed above is
                // shown in the created colour.
                default:
                    return StyleHelper.TryGetResourceValue<Color>("ActivityStateCreatedColor");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
