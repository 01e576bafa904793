/*
 * Shows an enum value as localized text. The value's description from GetDescription is passed to
 * the localizer as a text key. When there is no description, the enum member's name is shown
 * instead. Values that are not enums give null.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class EnumToTranslatedDescriptionConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;
        public EnumToTranslatedDescriptionConverter() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        { }
        public EnumToTranslatedDescriptionConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum enumValue)
            {
                var dataMemberName = enumValue.GetDescription();

                if (!dataMemberName.IsNullOrEmpty())
                    return _localizer.GetText(dataMemberName);
                else
                    return enumValue.ToString();
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack passes the target value through unchanged, with no reverse lookup from
            // text to enum.
            return value;
        }
    }
}
