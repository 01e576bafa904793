using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.VacationRequest;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colour of the state bar of a vacation request.
    /// </summary>
    public class VacationStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be an IndmVacationRequestState. Null throws on unboxing.
            switch ((IndmVacationRequestState)value)
            {
                case IndmVacationRequestState.Sent:
                    return Color.DodgerBlue;
                case IndmVacationRequestState.Approved:
                    return Color.Green;
                case IndmVacationRequestState.Rejected:
                    return Color.Red;
                case IndmVacationRequestState.CancelRequested:
                    return Color.Orange;
                case IndmVacationRequestState.Canceled:
                    return Color.DarkGray;
                default:
                    // Gray covers every state not listed. It stays distinct from DarkGray, which
                    // marks cancelled requests.
                    return Color.Gray;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
