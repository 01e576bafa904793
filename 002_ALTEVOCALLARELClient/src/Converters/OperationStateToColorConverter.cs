/*
 * Colours a row in the list of pending offline-sync table operations by the operation's state.
 */
using Microsoft.WindowsAzure.MobileServices.Sync;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colours a pending sync operation by its state.
    /// </summary>
    public class OperationStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Attempted gives orange and Failed gives red, and every other state, such as Pending,
            // falls through to gray. These are fixed colours rather than app resources.
            switch ((MobileServiceTableOperationState)value)
            {
                case MobileServiceTableOperationState.Attempted:
                    return Color.Orange;
                case MobileServiceTableOperationState.Failed:
                    return Color.Red;
                default:
                    return Color.Gray;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
