using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// Walks DisplayItems in order and returns the last group header seen up to itemData; null if
    /// none comes before it.
    /// </summary>
    public static class SfListViewHelper
    {
        public static GroupResult GetGroupResult(object itemData, DataSource dataSource)
        {
            GroupResult groupResult = null;

            foreach (var element in dataSource.DisplayItems)
            {
                if (element is GroupResult)
                {
                    groupResult = element as GroupResult;
                }

                if (element == itemData)
                {
                    break;
                }
            }

            return groupResult;
        }

        /// <summary>
        /// The item a dropped item takes the place of within its own group: it moves by as many places as it moved in
        /// the list (whose indices count group headers too); a drop beyond the group's ends leaves it first or last.
        /// </summary>
        public static T GetDropTarget<T>(IList<T> items, T item, Func<T, object> groupKey, int oldIndex, int newIndex)
        {
            var group = items.Where(t => Equals(groupKey(t), groupKey(item))).ToList();
            return group[Math.Max(0, Math.Min(group.Count - 1, group.IndexOf(item) + newIndex - oldIndex))];
        }
    }
}
