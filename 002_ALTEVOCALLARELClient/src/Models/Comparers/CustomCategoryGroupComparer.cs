using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Comparers
{
    /// <summary>
    /// Orders list groups by the ordinal text of their keys, so uppercase letters sort before
    /// lowercase ones.
    /// </summary>
    public class CustomCategoryGroupComparer : IComparer<GroupResult>, ISortDirection
    {
        #region Public Constructors

        public CustomCategoryGroupComparer()
        {
            this.SortDirection = ListSortDirection.Ascending;
        }
        #endregion Public Constructors

        #region Public Properties

        public ListSortDirection SortDirection { get; set; }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Compare performs an ordinal text sorting of the group keys.
        /// </summary>
        public int Compare(GroupResult x, GroupResult y)
        {
            var firstKeyValue = x.Key.ToString();
            var secondKeyValue = y.Key.ToString();
            if (string.Compare(firstKeyValue, secondKeyValue, StringComparison.Ordinal) > 0)
            {
                // Descending reverses the result. Only -1, 0 or 1 is returned.
                return this.SortDirection != ListSortDirection.Ascending ? -1 : 1;
            }

            // Ordinal comparison is not guaranteed to return exactly -1 for "less", so any
            // negative value is treated as a smaller key.
            if (string.Compare(firstKeyValue, secondKeyValue, StringComparison.Ordinal) < 0)
            {
                return this.SortDirection != ListSortDirection.Ascending ? 1 : -1;
            }

            return 0;
        }

        #endregion Public Methods
    }
}
