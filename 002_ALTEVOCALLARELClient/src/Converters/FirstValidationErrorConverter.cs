/*
 * Picks the first message from a bound collection of validation error strings. A null value, an
 * empty collection or anything that is not an ICollection<string> yields null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var errors = value as ICollection<string>;
            // ElementAt(0) follows the collection's own enumeration order.
            if (errors != null && errors.Count > 0) return errors.ElementAt(0);
            else return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
