/*
 * Rates a grouped list result of checklist items as three-state done: true when every item is
 * done, null when some are, and false when none are. A null value, or one that is not a
 * GroupResult, also gives false.
 */
using ALTEVO.CALLAREL.Client.Models.Checklist;
using Syncfusion.DataSource.Extensions;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class GroupResultToIsDoneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return false;

            var listOfItems = (value as GroupResult)?.Items?.ToList<CheckListItem>();

            if (listOfItems == null) return false;

            // An empty group counts as done, since All holds when there are no items.
            if (listOfItems.All(x => x.IsDone)) return true;

            if (listOfItems.Any(x => x.IsDone)) return null;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
