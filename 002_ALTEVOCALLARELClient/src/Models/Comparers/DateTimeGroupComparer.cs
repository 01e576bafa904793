/*
 * Orders grouped list entries by reading each group key as a DateTime in the supplied culture, for
 * use as a Syncfusion group comparer. SortDirection comes from the constructor and may be changed
 * later; Descending only swaps the 1 and -1 results.
 */
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ALTEVO.CALLAREL.Client.Models.Comparers
{
    public class DateTimeGroupComparer : IComparer<GroupResult>, ISortDirection
    {
        #region Private Fields

        private CultureInfo _currentCulture;

        #endregion Private Fields

        #region Public Constructors

        public DateTimeGroupComparer(CultureInfo cultureInfo, ListSortDirection sortDirection)
        {
            this.SortDirection = sortDirection;
            _currentCulture = cultureInfo;
        }
        #endregion Public Constructors

        #region Public Properties

        public ListSortDirection SortDirection { get; set; }
        #endregion Public Properties

        #region Public Methods

        public int Compare(GroupResult x, GroupResult y)
        {
            // Key must be non-null, since ToString is called on it; with DateTimeStyles.None, a
            // key without a time of day is read as midnight.
            bool isSuccessX = DateTime.TryParse(x.Key.ToString(), _currentCulture, DateTimeStyles.None, out var keyX);
            bool isSuccessY = DateTime.TryParse(y.Key.ToString(), _currentCulture, DateTimeStyles.None, out var keyY);

            // If either key fails to parse, the pair counts as equal, so unparsable groups are not
            // ordered against other groups.
            if (!isSuccessX || !isSuccessY)
            {
                return 0;
            }
            if (DateTime.Compare(keyX, keyY) > 0)
            {
                return this.SortDirection != ListSortDirection.Ascending ? -1 : 1;
            }

            if (DateTime.Compare(keyX, keyY) == -1)
            {
                return this.SortDirection != ListSortDirection.Ascending ? 1 : -1;
            }

            return 0;
        }

        #endregion Public Methods
    }
}
