using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Indents a group header by its level; as a colour it gives a transparent background.
    /// </summary>
    public class GroupHeaderStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int level = value is int intValue ? intValue : 1;
            if (targetType == typeof(Thickness))
            {
                return new Thickness((level - 1) * 16, 0, 0, 0);
            }

            return Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
