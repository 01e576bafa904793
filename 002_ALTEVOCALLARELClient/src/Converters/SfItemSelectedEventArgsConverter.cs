using Syncfusion.ListView.XForms;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Hands the newly selected item of an SfListView on to the command.
    /// </summary>
    public class SfItemSelectedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as ItemSelectionChangedEventArgs)?.AddedItems?.FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
