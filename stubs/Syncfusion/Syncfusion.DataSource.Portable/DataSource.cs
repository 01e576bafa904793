// Stand-in for Syncfusion.DataSource.Portable: a view over a source collection with filtering, sorting and
// grouping; DisplayItems lists each group header before its sub-groups or records.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.DataSource
{
    public class DataSource : INotifyPropertyChanged
    {
        private IEnumerable _source;
        private List<object> _records = new List<object>();

        public DataSource()
        {
            SortDescriptors.CollectionChanged += (s, e) => Refresh();
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler FilterChanged;

        public IEnumerable Source
        {
            get => _source;
            set
            {
                if (_source is INotifyCollectionChanged oldSource)
                {
                    oldSource.CollectionChanged -= OnSourceCollectionChanged;
                }
                _source = value;
                if (_source is INotifyCollectionChanged newSource)
                {
                    newSource.CollectionChanged += OnSourceCollectionChanged;
                }
                Refresh();
            }
        }

        public Type SourceType { get; set; }

        public Predicate<object> Filter { get; set; }

        public ObservableCollection<SortDescriptor> SortDescriptors { get; } = new ObservableCollection<SortDescriptor>();

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        public List<object> Items { get; } = new List<object>();

        public List<GroupResult> Groups { get; private set; } = new List<GroupResult>();

        public List<object> DisplayItems { get; private set; } = new List<object>();

        public int Count => DisplayItems.Count;

        public void Refresh()
        {
            Items.Clear();
            if (_source != null)
            {
                Items.AddRange(_source.Cast<object>());
            }

            IEnumerable<object> records = Filter == null ? Items : Items.Where(item => Filter(item));
            IOrderedEnumerable<object> sorted = null;
            foreach (SortDescriptor descriptor in SortDescriptors)
            {
                Func<object, object> key = item => GetPropertyValue(item, descriptor.PropertyName);
                bool descending = descriptor.Direction == ListSortDirection.Descending;
                sorted = sorted == null
                    ? (descending ? records.OrderByDescending(key, ValueComparer.Instance) : records.OrderBy(key, ValueComparer.Instance))
                    : (descending ? sorted.ThenByDescending(key, ValueComparer.Instance) : sorted.ThenBy(key, ValueComparer.Instance));
            }
            List<object> result = (sorted ?? records).ToList();

            var previousGroups = new List<GroupResult>();
            CollectGroups(previousGroups, Groups);
            Groups = GroupDescriptors.Count > 0 ? BuildGroups(result, 0, previousGroups) : new List<GroupResult>();
            _records = result;
            RefreshDisplayItems();
        }

        public void RefreshFilter()
        {
            Refresh();
            FilterChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        internal void RefreshDisplayItems()
        {
            var display = new List<object>();
            if (Groups.Count > 0)
            {
                AddGroups(display, Groups);
            }
            else
            {
                display.AddRange(_records);
            }
            DisplayItems = display;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayItems)));
        }

        private static void AddGroups(List<object> display, List<GroupResult> groups)
        {
            foreach (GroupResult group in groups)
            {
                display.Add(group);
                if (!group.IsExpand)
                {
                    continue;
                }
                if (group.SubGroups != null)
                {
                    AddGroups(display, group.SubGroups);
                }
                else
                {
                    display.AddRange(group.Items);
                }
            }
        }

        private static void CollectGroups(List<GroupResult> target, List<GroupResult> groups)
        {
            foreach (GroupResult group in groups)
            {
                target.Add(group);
                if (group.SubGroups != null)
                {
                    CollectGroups(target, group.SubGroups);
                }
            }
        }

        private List<GroupResult> BuildGroups(List<object> records, int depth, List<GroupResult> previousGroups)
        {
            GroupDescriptor descriptor = GroupDescriptors[depth];
            var groups = new List<GroupResult>();
            foreach (object record in records)
            {
                object key = descriptor.KeySelector != null
                    ? descriptor.KeySelector(record)
                    : GetPropertyValue(record, descriptor.PropertyName);
                GroupResult group = groups.FirstOrDefault(g => Equals(g.Key, key));
                if (group == null)
                {
                    group = new GroupResult(this, key, depth + 1);
                    GroupResult previous = previousGroups.FirstOrDefault(g => g.Level == depth + 1 && Equals(g.Key, key));
                    group.IsExpand = previous?.IsExpand ?? true;
                    groups.Add(group);
                }
                group.Items.Add(record);
            }

            groups = descriptor.Comparer != null
                ? groups.OrderBy(g => g, descriptor.Comparer).ToList()
                : groups.OrderBy(g => g.Key, ValueComparer.Instance).ToList();

            if (depth + 1 < GroupDescriptors.Count)
            {
                foreach (GroupResult group in groups)
                {
                    group.SubGroups = BuildGroups(group.Items, depth + 1, previousGroups);
                }
            }
            return groups;
        }

        private object GetPropertyValue(object item, string propertyName)
        {
            if (item == null || string.IsNullOrEmpty(propertyName))
            {
                return null;
            }
            var property = SourceType?.GetProperty(propertyName) ?? item.GetType().GetProperty(propertyName);
            return property?.GetValue(item);
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refresh();
        }

        private sealed class ValueComparer : IComparer<object>
        {
            public static readonly ValueComparer Instance = new ValueComparer();

            public int Compare(object x, object y)
            {
                if (x == null || y == null)
                {
                    return x == null ? (y == null ? 0 : -1) : 1;
                }
                if (x is IComparable comparable && x.GetType() == y.GetType())
                {
                    return comparable.CompareTo(y);
                }
                return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
