/*
 * Chooses an icon-font glyph for an attachment's cloud upload state. One glyph is shown while the
 * attachment waits to upload, another once it is uploaded, and any other status returns null,
 * which clears the label text. The value must be a boxed AttachmentCloudStatus; null throws on the
 * cast.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class AttachmentCloudStatusToIconLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AttachmentCloudStatus status = (AttachmentCloudStatus)value;

            if (status == AttachmentCloudStatus.ToUpload)
            {
                return "\uE2C2";
            }
            else if (status == AttachmentCloudStatus.Uploaded)
            {
                return "\uE2C0";
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
