// Stand-in for Syncfusion.DataSource.Portable: one group of the data source (key, records, sub-groups).
using System.Collections.Generic;

namespace Syncfusion.DataSource.Extensions
{
    public class GroupResult
    {
        private readonly DataSource _owner;

        internal GroupResult(DataSource owner, object key, int level)
        {
            _owner = owner;
            Key = key;
            Level = level;
        }

        public object Key { get; }

        public int Level { get; }

        public List<object> Items { get; } = new List<object>();

        public int Count => Items.Count;

        public List<GroupResult> SubGroups { get; internal set; }

        public bool IsExpand { get; internal set; }

        public void Collapse()
        {
            IsExpand = false;
            _owner.RefreshDisplayItems();
        }

        public void Expand()
        {
            IsExpand = true;
            _owner.RefreshDisplayItems();
        }
    }
}
