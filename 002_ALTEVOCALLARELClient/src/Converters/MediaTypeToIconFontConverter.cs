/*
 * Maps a MediaTypeEnum value to a file-type glyph string for a label that uses the icon font, with
 * one glyph for each listed media type.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// File glyph (Font Awesome) of a media type.
    /// </summary>
    public class MediaTypeToIconFontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast unboxes the value, so a null binding value throws instead of falling
            // through to the default glyph.
            switch ((MediaTypeEnum)value)
            {
                case MediaTypeEnum.Image:
                    return "\uF1C5";
                case MediaTypeEnum.Video:
                    return "\uF1C8";
                case MediaTypeEnum.Document:
                    return "\uF1C2";
                case MediaTypeEnum.Pdf:
                    return "\uF1C1";
                case MediaTypeEnum.Ppt:
                    return "\uF1C4";
                case MediaTypeEnum.Txt:
                    return "\uF15C";
                case MediaTypeEnum.Audio:
                    return "\uF1C7";
                case MediaTypeEnum.Xls:
                    return "\uF1C3";
                case MediaTypeEnum.Html:
                    return "\uF1C9";
                // Any other value, including enum members not listed above, gets the generic file
                // glyph.
                default:
                    return "\uF15B";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
