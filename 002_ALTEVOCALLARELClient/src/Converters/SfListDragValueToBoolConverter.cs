/*
 * Turns a Syncfusion list's DragStartMode into a bool that is true while items can be dragged.
 */
using Syncfusion.ListView.XForms;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// True while the list's items can be dragged.
    /// </summary>
    public class SfListDragValueToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any mode other than None counts as draggable, and a null or non-DragStartMode value
            // gives false.
            return value is DragStartMode dragStartMode && dragStartMode != DragStartMode.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
