/*
 * Shows a view except while a Syncfusion list is in Multiple selection mode, which is the inverse
 * of SelectionModeToVisibleConverter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using SelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// Visible while the list is not in multiple selection mode.
    /// </summary>
    public class SelectionModeToInvertedVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any other mode, Single included, gives true, so the view is visible by
            // default.
            return !(value is SelectionMode selectionMode && selectionMode == SelectionMode.Multiple);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
