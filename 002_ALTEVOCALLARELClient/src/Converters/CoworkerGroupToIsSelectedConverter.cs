/*
 * Turns a grouped list result of coworkers into a three-state selection flag: true when every
 * coworker is selected, null when only some are, and false when none are. For nested groups,
 * _GetSelectionState first rates each subgroup's items. Those ratings are then combined by the
 * same all, some or none rule. Only one level of subgroups is inspected.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Coworkers;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Converters
{
    public class CoworkerGroupToIsSelectedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            var groupResult = value as GroupResult;

            if (groupResult.SubGroups != null)
            {
                var itemsArray = new List<bool?>();
                foreach (GroupResult item in groupResult.SubGroups)
                {
                    itemsArray.Add(_GetSelectionState(item.Items.ToList<ICoworker>()));
                }
                // Example: subgroup ratings true and true give true, true and false give null, and
                // false and false give false. An empty subgroup list gives true, because All holds
                // when there are no elements.
                if (itemsArray.All(t => t == true))
                {
                    return true;
                }
                else if (itemsArray.Any(t => t == null) || itemsArray.Any(t => t == true))
                {
                    return null;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                var items = groupResult.Items.ToList<ICoworker>();
                return _GetSelectionState(items);
            }
        }

        /// <summary>
        /// Null items count as unselected. An empty sequence yields true, since All is true for no
        /// elements.
        /// </summary>
        private bool? _GetSelectionState(IEnumerable<ICoworker> items)
        {
            if (items == null) return false;

            if (items.All(t => t.IsSelected)) return true;
            else if (items.Any(t => t.IsSelected)) return null;
            else return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
