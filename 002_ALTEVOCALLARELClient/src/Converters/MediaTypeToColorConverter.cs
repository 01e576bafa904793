/*
 * Maps a MediaTypeEnum to a file icon colour from the app resources. Audio, Image, Video, Pdf, Xls
 * and Ppt each have their own colour key. Document and Txt share the document colour. Any other
 * value falls back to the generic icon colour.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class MediaTypeToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast throws on a null value instead of reaching the default branch.
            switch ((MediaTypeEnum)value)
            {
                case MediaTypeEnum.Audio:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorAudio");
                case MediaTypeEnum.Image:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorImage");
                case MediaTypeEnum.Document:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorDoc");
                case MediaTypeEnum.Video:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorVideo");
                // Plain text files reuse the document colour rather than having a key of their
                // own.
                case MediaTypeEnum.Txt:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorDoc");
                case MediaTypeEnum.Pdf:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorPdf");
                case MediaTypeEnum.Xls:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorXls");
                case MediaTypeEnum.Ppt:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColorPpt");
                // Covers any value not named above, such as a number cast to the enum that matches
                // no member.
                default:
                    return StyleHelper.TryGetResourceValue<Color>("FileIconColor");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
