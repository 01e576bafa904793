using ALTEVO.CALLAREL.Client.Upgrade;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Colour of a version history group by its kind of change.
    /// </summary>
    public class TypeOfChangeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a non-TypeOfChange value is treated as Change. A missing value therefore
            // never throws and shows blue.
            switch (value is TypeOfChange typeOfChange ? typeOfChange : TypeOfChange.Change)
            {
                case TypeOfChange.Add:
                    return Color.Green;
                case TypeOfChange.Fix:
                    return Color.OrangeRed;
                default:
                    return Color.DodgerBlue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
