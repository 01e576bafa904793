/*
 * Formats a bound DateTimeOffset as text in the localizer's current culture rather than the
 * binding's culture argument. It keeps the offset's own clock time. Any other value becomes an
 * empty string.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class DateTimeOffsetToDisplayDateConverter : IValueConverter
    {
        private readonly ILocalizer _localizer;
        public DateTimeOffsetToDisplayDateConverter() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        { }
        public DateTimeOffsetToDisplayDateConverter(ILocalizer localizer)
        {
            _localizer = localizer;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is DateTimeOffset)
            {
                var dateTimeOffset = (DateTimeOffset)value;
                // A non-string or empty parameter falls back to the short date format. Otherwise
                // the parameter is used as a .NET date and time format string.
                if (!(parameter is string format) || string.IsNullOrEmpty(format))
                    format = DateTimeStringFormats.ShortDate;

                // No time zone conversion happens here. For example, 23:30 at +02:00 prints that
                // same date, even on a device where local time has already reached the next day.
                return dateTimeOffset.ToString(format, _localizer.CurrentCulture);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
