// Stand-in for Syncfusion.SfListView.XForms: the list view's event arguments.
using System;
using System.Collections.Generic;

namespace Syncfusion.ListView.XForms
{
    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(IList<object> addedItems, IList<object> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<object> AddedItems { get; }

        public IList<object> RemovedItems { get; }
    }

    public class ItemDraggingEventArgs : EventArgs
    {
        internal ItemDraggingEventArgs(DragAction action, object itemData, int oldIndex, int newIndex)
        {
            Action = action;
            ItemData = itemData;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public DragAction Action { get; }

        public object ItemData { get; }

        public int OldIndex { get; }

        public int NewIndex { get; }
    }

    public class ItemHoldingEventArgs : EventArgs
    {
        internal ItemHoldingEventArgs(ItemType itemType, object itemData)
        {
            ItemType = itemType;
            ItemData = itemData;
        }

        public ItemType ItemType { get; }

        public object ItemData { get; }
    }

    public class QueryItemSizeEventArgs : EventArgs
    {
        public QueryItemSizeEventArgs(ItemType itemType, object itemData)
        {
            ItemType = itemType;
            ItemData = itemData;
        }

        public ItemType ItemType { get; }

        public object ItemData { get; }

        public double ItemSize { get; set; }

        public bool Handled { get; set; }
    }

    public class ListViewLoadedEventArgs : EventArgs
    {
    }
}
