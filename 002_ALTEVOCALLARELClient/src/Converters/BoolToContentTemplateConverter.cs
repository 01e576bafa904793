/*
 * Chooses a ControlTemplate from a bool-like value. Each call builds a new ControlTemplate from
 * the runtime type of IsTrueControlTemplate or IsFalseControlTemplate. The template therefore
 * creates its own instances of that type rather than reusing the assigned objects.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class BoolToContentTemplateConverter : IValueConverter
    {
        public Object IsTrueControlTemplate { get; set; }
        public Object IsFalseControlTemplate { get; set; }
        

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // IsFalseControlTemplate is read first on every call, so it must be set even when the
            // value is true. A null value throws on ToString.
            ControlTemplate template = new ControlTemplate(IsFalseControlTemplate.GetType());
            // Parsing the result of ToString accepts both a bool and a string such as "true" or
            // "False". Anything that cannot be parsed keeps the false template.
            if (bool.TryParse(value.ToString(), out bool result))
            {
                if (result)
                {
                    template = new ControlTemplate(IsTrueControlTemplate.GetType());
                }
            }
            return template;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
