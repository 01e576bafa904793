/*
 * Formats a bound DateTimeOffset as text after shifting it to the device's local time zone, using
 * the localizer's current culture. Any other value yields an empty string.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class DateTimeOffsetToDisplayLocalDateConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;
        public DateTimeOffsetToDisplayLocalDateConverter() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        { }
        public DateTimeOffsetToDisplayLocalDateConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is DateTimeOffset)
            {
                var dateTimeOffset = (DateTimeOffset)value;
                // A non-string or empty parameter falls back to the short date format.
                if (!(parameter is string format) || string.IsNullOrEmpty(format))
                    format = DateTimeStringFormats.ShortDate;

                // LocalDateTime converts the instant first. For example, 22:00 at +00:00 shown on
                // a device at +03:00 becomes 01:00, so a short date shows the following day.
                return dateTimeOffset.LocalDateTime.ToString(format, _localizer.CurrentCulture);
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
