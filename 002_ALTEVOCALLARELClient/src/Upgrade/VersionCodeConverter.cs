/*
 * Converts strings to VersionCode by passing the text to its constructor. Null and non-string
 * values go to the base TypeConverter, which throws NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class VersionCodeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string versionCode))
            {
                return base.ConvertFrom(context, culture, value);
            }

            return new VersionCode(versionCode);
        }
    }
}
