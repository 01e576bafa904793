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
            // The data model has no link attachment type, so this is never true. The cast throws on null.
            IndmAttachmentType type = (IndmAttachmentType)value;
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
