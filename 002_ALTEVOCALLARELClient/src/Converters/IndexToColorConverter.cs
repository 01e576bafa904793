/*
 * Alternates row colours in a bindable StackLayout. The layout passed as the parameter supplies
 * its items source, and the bound item's position in that source picks EvenColor or OddColor.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class IndexToColorConverter : IValueConverter
    {
        public Color EvenColor { get; set; }
        public Color OddColor { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var resourceContainer = parameter as StackLayout;

            if (resourceContainer != null)
            {
                // Positions count from 0, so rows 0, 2 and 4 get EvenColor. IndexOf finds the
                // first equal item, so duplicate items all take the colour of the first one.
                var isEven = BindableLayout.GetItemsSource(resourceContainer).Cast<object>().IndexOf(value) % 2 == 0;
                return isEven ? EvenColor : OddColor;
            }

            // Without a StackLayout parameter, every row gets OddColor.
            return OddColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
