/*
 * Shows a view only while a Syncfusion list's SelectionMode is None.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Visible while the list allows no selection.
    /// </summary>
    public class SelectionModeNoneToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-SelectionMode value gives false, so the view stays hidden until the
            // mode is known.
            return value is SelectionMode selectionMode && selectionMode == SelectionMode.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
