using ALTEVO.CALLAREL.Client.Helpers;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Shows a group key as its header, and the empty display value text for an empty key.
    /// </summary>
    public class StringLengthToGroupHeaderTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = value?.ToString();
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }

            return ((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>().GetText(AppConstants.EmptyDisplayValueResourceKey);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
