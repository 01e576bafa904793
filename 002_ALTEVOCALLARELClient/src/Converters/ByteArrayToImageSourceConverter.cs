/*
 * Wraps a bound byte array in an ImageSource; a null value gives null.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class ByteArrayToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            byte[] bytes = value as byte[];

            // The factory opens a new MemoryStream on each load, so the image can be read again. A
            // value that is not a byte[] passes null here and fails only when the stream is
            // opened.
            return ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
