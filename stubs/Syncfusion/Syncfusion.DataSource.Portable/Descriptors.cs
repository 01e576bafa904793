// Stand-in for Syncfusion.DataSource.Portable: sort and group descriptors.
using System;
using System.Collections.Generic;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.DataSource
{
    public enum ListSortDirection
    {
        Ascending,
        Descending
    }

    public interface ISortDirection
    {
    }

    public class SortDescriptor
    {
        public string PropertyName { get; set; }

        public ListSortDirection Direction { get; set; }
    }

    public class GroupDescriptor
    {
        public string PropertyName { get; set; }

        public Func<object, object> KeySelector { get; set; }

        public IComparer<GroupResult> Comparer { get; set; }
    }
}
