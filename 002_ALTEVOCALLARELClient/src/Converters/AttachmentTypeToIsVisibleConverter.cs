using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class AttachmentTypeToIsVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is true only for links. The cast throws on null.
            IndmAttachmentType type = (IndmAttachmentType)value;
            return type == IndmAttachmentType.Link;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
