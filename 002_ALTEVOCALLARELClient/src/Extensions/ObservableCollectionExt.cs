using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    /// <summary>
    /// Observable collection whose bulk changes raise a single Reset notice.
    /// </summary>
    public class ObservableCollectionExt<T> : ObservableCollection<T>
    {
        public ObservableCollectionExt()
        {
        }

        public ObservableCollectionExt(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Replaces the whole content with the given items; null leaves the collection empty.
        /// </summary>
        public void Reset(IEnumerable<T> items)
        {
            // Items is the inner list, so these changes raise no notices of their own; _RaiseReset
            // sends one afterwards.
            Items.Clear();
            if (items != null)
                foreach (var item in items)
                    Items.Add(item);
            _RaiseReset();
        }

        public void AddRange(IEnumerable<T> items, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
        {
            if (notificationMode != NotifyCollectionChangedAction.Reset)
            {
                // Any mode but Reset adds one by one, raising a notice per item. items must not be
                // null.
                foreach (var item in items)
                    Add(item);
                return;
            }

            foreach (var item in items)
                Items.Add(item);
            _RaiseReset();
        }

        public void RemoveRange(IEnumerable<T> items, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Reset)
        {
            if (notificationMode != NotifyCollectionChangedAction.Reset)
            {
                // Copied first because items may be a query over this collection, as
                // RemoveRange(predicate) passes; removing while enumerating it would throw.
                foreach (var item in new List<T>(items))
                    Remove(item);
                return;
            }

            foreach (var item in new List<T>(items))
                Items.Remove(item);
            _RaiseReset();
        }

        public void RemoveRange(Func<T, bool> predicate)
        {
            RemoveRange(this.Where(predicate));
        }

        /// <summary>
        /// Puts newItem in the place of oldItem; does nothing when oldItem is not in the collection.
        /// </summary>
        public void Replace(T oldItem, T newItem)
        {
            var index = IndexOf(oldItem);
            if (index >= 0)
                SetItem(index, newItem);
        }

        private void _RaiseReset()
        {
            // Count and Item[] are the property names bindings listen to for list changes.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
