using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// A setting, named by the parameter, can be changed unless the server forbids the user to edit it.
    /// </summary>
    public class SettingsPropertyNameToIsEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as IBaseSettings)?.AppSettingsProvider?.GetSetting(parameter as string)?.IsEditByUser ?? true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
