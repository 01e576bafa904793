/*
 * Formats a bound decimal with string.Format in the localizer's culture. The converter parameter
 * is used as the composite format, with a general-number default when the parameter is missing.
 * Other types, boxed int or double included, give an empty string.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class DecimalToFormatedStringConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;
        public DecimalToFormatedStringConverter() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        { }
        public DecimalToFormatedStringConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal decimalValue)
            {
                var format = parameter as string;

                if (string.IsNullOrEmpty(format))
                    format = NumericFormatsStringFormat.GeneralNumber;

                // The parameter must be a composite format such as {0:N2}, not a bare specifier
                // like N2, which would print literally. Under a culture with comma decimals,
                // {0:N2} turns 1234.5 into 1.234,50.
                return string.Format(_localizer.CurrentCulture, format, decimalValue);
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
