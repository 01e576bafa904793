/*
 * Tells a checklist item template whether to show a yes/no input: true only for the Boolean item
 * type.
 */
using System;
using System.Globalization;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    /// <summary>
    /// True for checklist items answered with yes or no.
    /// </summary>
    public class CheckListItemTypeToIsBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or any value that is not an IndmChecklistItemType, gives false instead
            // of throwing.
            return value is IndmChecklistItemType itemType && itemType == IndmChecklistItemType.Boolean;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
