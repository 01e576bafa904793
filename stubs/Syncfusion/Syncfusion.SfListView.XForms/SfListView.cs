// Stand-in for Syncfusion.SfListView.XForms: SfListView as a plain Xamarin.Forms view. It shows its data source's
// DisplayItems (group headers and records) through the item and group header templates, raises ItemTapped when an
// item is tapped and keeps the selection by SelectionMode; items that leave the source leave the selection. The
// host's long press (SendItemHolding) raises ItemHolding; its drag (SendItemDragged) raises ItemDragging (Start,
// Dragging, Drop with the display indices) and moves the item in the displayed order, and in the source too when
// DragDropController.UpdateSource is set; with DragStartMode OnDragIndicator an item whose drag indicator is hidden is
// not dragged.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : ContentView
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(DataSource.DataSource), typeof(SfListView),
                defaultValueCreator: b => new DataSource.DataSource(), propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfListView),
                propertyChanged: (b, o, n) =>
                {
                    if (((SfListView)b).DataSource is DataSource.DataSource dataSource)
                    {
                        dataSource.Source = n as System.Collections.IEnumerable;
                    }
                });

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), propertyChanged: OnTemplateChanged);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfListView)b).OnSelectedItemChanged(n));

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfListView));

        /// <summary>
        /// Nothing in this stub reads SelectionBackgroundColor, so selected items look the same as
        /// the others, unlike Syncfusion's list view, which paints selected items with this color.
        /// </summary>
        public static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);

        public static readonly BindableProperty AllowGroupExpandCollapseProperty =
            BindableProperty.Create(nameof(AllowGroupExpandCollapse), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty DragStartModeProperty =
            BindableProperty.Create(nameof(DragStartMode), typeof(DragStartMode), typeof(SfListView), DragStartMode.None);

        /// <summary>
        /// ItemSize is stored but never applied to the item views here, so rows take their
        /// content's height unless a QueryItemSize handler sets one, unlike Syncfusion's list view,
        /// which lays items out at this size.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d);

        private readonly List<object> _selectionSnapshot = new List<object>();
        private LayoutBase _layoutManager;
        private bool _isLoaded;
        private bool _isSyncingSelection;
        private bool _isHoldingSelectionEvent;

        public SfListView()
        {
            Container = new VisualContainer { Spacing = 0 };
            Content = Container;
            LayoutManager = new LinearLayout();
            SelectedItems.CollectionChanged += OnSelectedItemsChanged;
            DataSource.PropertyChanged += OnDataSourcePropertyChanged;
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<ItemDraggingEventArgs> ItemDragging;

        public event EventHandler<ItemHoldingEventArgs> ItemHolding;

        public event EventHandler<QueryItemSizeEventArgs> QueryItemSize;

        public event EventHandler<ListViewLoadedEventArgs> Loaded;

        public DataSource.DataSource DataSource
        {
            get => (DataSource.DataSource)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        public ICommand SelectionChangedCommand
        {
            get => (ICommand)GetValue(SelectionChangedCommandProperty);
            set => SetValue(SelectionChangedCommandProperty, value);
        }

        public Color SelectionBackgroundColor
        {
            get => (Color)GetValue(SelectionBackgroundColorProperty);
            set => SetValue(SelectionBackgroundColorProperty, value);
        }

        public bool AllowGroupExpandCollapse
        {
            get => (bool)GetValue(AllowGroupExpandCollapseProperty);
            set => SetValue(AllowGroupExpandCollapseProperty, value);
        }

        public DragStartMode DragStartMode
        {
            get => (DragStartMode)GetValue(DragStartModeProperty);
            set => SetValue(DragStartModeProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public DataTemplate GroupHeaderTemplate { get; set; }

        public DataTemplate HeaderTemplate { get; set; }

        public DataTemplate FooterTemplate { get; set; }

        public LayoutBase LayoutManager
        {
            get => _layoutManager;
            set
            {
                _layoutManager = value;
                _layoutManager.ListView = this;
            }
        }

        public DragDropController DragDropController { get; set; } = new DragDropController();

        public AutoFitMode AutoFitMode { get; set; }

        public Thickness ItemSpacing { get; set; }

        public double GroupHeaderSize { get; set; }

        public double HeaderSize { get; set; }

        public double FooterSize { get; set; }

        public bool IsStickyHeader { get; set; }

        public bool IsStickyFooter { get; set; }

        public bool IsScrollBarVisible { get; set; }

        public Color FocusBorderColor { get; set; }

        public Thickness FocusBorderThickness { get; set; }

        public Color SelectionBackground { get; set; }

        public TouchGesture SelectionGesture { get; set; }

        public int TopIndex { get; internal set; }

        internal VisualContainer Container { get; }

        private readonly ConditionalWeakTable<View, object> _itemOfView = new ConditionalWeakTable<View, object>();

        public void RefreshView()
        {
            // The real control rebinds the item views it shows; the views of this stand-in are built anew below, so the
            // shown ones get their items back first (a handler may have cleared them and still holds one).
            foreach (View shown in Container.Children)
            {
                if (_itemOfView.TryGetValue(shown, out object shownItem))
                {
                    shown.BindingContext = shownItem;
                    if (shown is ContentView { Content: View content })
                    {
                        content.BindingContext = shownItem;
                    }
                }
            }
            Container.Children.Clear();
            if (DataSource == null)
            {
                return;
            }

            foreach (object gone in SelectedItems.Where(s => !DataSource.Items.Any(i => ReferenceEquals(i, s))).ToList())
            {
                SelectedItems.Remove(gone);
            }

            AddTemplatedView(HeaderTemplate);
            foreach (object item in DataSource.DisplayItems)
            {
                Container.Children.Add(CreateItemView(item));
            }
            AddTemplatedView(FooterTemplate);

            if (!_isLoaded && DataSource.DisplayItems.Count > 0)
            {
                _isLoaded = true;
                Loaded?.Invoke(this, new ListViewLoadedEventArgs());
            }
        }

        public void SelectAll()
        {
            IEnumerable<object> records = DataSource.Groups.Count > 0
                ? DataSource.Groups.SelectMany(g => g.Items)
                : DataSource.DisplayItems;
            foreach (object record in records.Where(r => !SelectedItems.Contains(r)).ToList())
            {
                SelectedItems.Add(record);
            }
        }

        public void Dispose()
        {
            DataSource.PropertyChanged -= OnDataSourcePropertyChanged;
            Container.Children.Clear();
        }

        /// <summary>
        /// The host's long press on an item.
        /// </summary>
        public void SendItemHolding(object item)
        {
            ItemHolding?.Invoke(this, new ItemHoldingEventArgs(item is GroupResult ? ItemType.GroupHeader : ItemType.Record, item));
        }

        /// <summary>
        /// The host's drag of an item onto the place of another; false when this list does not drag.
        /// </summary>
        public bool SendItemDragged(object item, object target)
        {
            List<object> display = DataSource?.DisplayItems;
            int from = display?.IndexOf(item) ?? -1;
            int to = display?.IndexOf(target) ?? -1;
            if (DragStartMode == DragStartMode.None || from < 0 || to < 0 || item is GroupResult
                || DragStartMode == DragStartMode.OnDragIndicator
                && Container.Children.Any(v => _itemOfView.TryGetValue(v, out object shown) && ReferenceEquals(shown, item) && HidesDragIndicator(v)))
            {
                return false;
            }

            ItemDragging?.Invoke(this, new ItemDraggingEventArgs(DragAction.Start, item, from, from));
            // Dragging is raised once per call here with the final target index, whereas
            // Syncfusion's list view raises it repeatedly while the item moves.
            ItemDragging?.Invoke(this, new ItemDraggingEventArgs(DragAction.Dragging, item, from, to));
            ItemDragging?.Invoke(this, new ItemDraggingEventArgs(DragAction.Drop, item, from, to));

            display.RemoveAt(from);
            display.Insert(to, item);
            GroupResult group = null;
            foreach (object entry in display)
            {
                if (entry is GroupResult header)
                {
                    group = header.SubGroups == null && header.IsExpand ? header : null;
                    group?.Items.Clear();
                }
                else
                {
                    group?.Items.Add(entry);
                }
            }

            if (DragDropController.UpdateSource && ItemsSource is System.Collections.IList source && source.Contains(target))
            {
                int index = source.IndexOf(target);
                source.Remove(item);
                source.Insert(index, item);
                if (source is INotifyCollectionChanged)
                {
                    // The data source shows a source that tells of its changes again itself.
                    return true;
                }
            }
            RefreshView();
            return true;
        }

        /// <summary>
        /// Only TopIndex is set in this stub and the position argument is ignored, so nothing
        /// scrolls, unlike Syncfusion's list view, which brings the item into view at that
        /// position.
        /// </summary>
        public void ScrollTo(object item, ScrollToPosition position)
        {
            int index = DataSource.DisplayItems.IndexOf(item);
            if (index >= 0)
            {
                TopIndex = index;
            }
        }

        public void ExpandGroup(GroupResult group)
        {
            group.Expand();
        }

        public void CollapseGroup(GroupResult group)
        {
            group.Collapse();
        }

        public void ExpandAll()
        {
            foreach (GroupResult group in DataSource.Groups.ToList())
            {
                group.Expand();
            }
        }

        public void CollapseAll()
        {
            foreach (GroupResult group in DataSource.Groups.ToList())
            {
                group.Collapse();
            }
        }

        private void AddTemplatedView(DataTemplate template)
        {
            View view = CreateContent(template, BindingContext);
            if (view != null)
            {
                Container.Children.Add(view);
            }
        }

        private View CreateContent(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }
            object content = template?.CreateContent();
            return content is ViewCell cell ? cell.View : content as View;
        }

        private View CreateItemView(object item)
        {
            bool isGroup = item is GroupResult;
            ContentView itemView = isGroup ? new GroupHeaderItem() : new ContentView();
            itemView.Content = CreateContent(isGroup ? GroupHeaderTemplate : ItemTemplate, item);
            itemView.BindingContext = item;
            _itemOfView.AddOrUpdate(itemView, item);
            itemView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemTapped(item)) });

            var sizeArgs = new QueryItemSizeEventArgs(isGroup ? ItemType.GroupHeader : ItemType.Record, item);
            QueryItemSize?.Invoke(this, sizeArgs);
            if (sizeArgs.Handled)
            {
                itemView.HeightRequest = sizeArgs.ItemSize;
                itemView.IsVisible = sizeArgs.ItemSize > 0;
            }
            return itemView;
        }

        private void OnItemTapped(object item)
        {
            if (item is GroupResult group)
            {
                if (AllowGroupExpandCollapse)
                {
                    if (group.IsExpand)
                    {
                        group.Collapse();
                    }
                    else
                    {
                        group.Expand();
                    }
                }
                return;
            }

            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    SelectedItem = item;
                    break;
                case SelectionMode.SingleDeselect:
                    SelectedItem = Equals(SelectedItem, item) ? null : item;
                    break;
                case SelectionMode.Multiple:
                    if (!SelectedItems.Remove(item))
                    {
                        SelectedItems.Add(item);
                    }
                    break;
            }
        }

        private void OnSelectedItemChanged(object item)
        {
            _isSyncingSelection = true;
            if (item == null)
            {
                SelectedItems.Clear();
            }
            else if (!(SelectedItems.Count == 1 && Equals(SelectedItems[0], item)))
            {
                // One selection change: the old items out and the new one in.
                _isHoldingSelectionEvent = true;
                SelectedItems.Clear();
                _isHoldingSelectionEvent = false;
                SelectedItems.Add(item);
            }
            _isSyncingSelection = false;
        }

        private void OnSelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_isHoldingSelectionEvent)
            {
                return;
            }

            var added = SelectedItems.Where(i => !_selectionSnapshot.Contains(i)).ToList();
            var removed = _selectionSnapshot.Where(i => !SelectedItems.Contains(i)).ToList();
            _selectionSnapshot.Clear();
            _selectionSnapshot.AddRange(SelectedItems);
            if (added.Count == 0 && removed.Count == 0)
            {
                return;
            }

            var args = new ItemSelectionChangedEventArgs(added, removed);
            SelectionChanged?.Invoke(this, args);
            if (SelectionChangedCommand?.CanExecute(args) == true)
            {
                SelectionChangedCommand.Execute(args);
            }
            if (!_isSyncingSelection && SelectedItem != null && !SelectedItems.Contains(SelectedItem))
            {
                SelectedItem = null;
            }
        }

        private void OnDataSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RefreshView();
        }

        private static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if (oldValue is DataSource.DataSource oldSource)
            {
                oldSource.PropertyChanged -= listView.OnDataSourcePropertyChanged;
            }
            if (newValue is DataSource.DataSource newSource)
            {
                newSource.PropertyChanged += listView.OnDataSourcePropertyChanged;
                newSource.Source = listView.ItemsSource as System.Collections.IEnumerable;
            }
        }

        private static bool HidesDragIndicator(Element element)
        {
            return element is DragIndicatorView indicator
                ? !indicator.IsVisible
                : ((IElementController)element).LogicalChildren.Any(HidesDragIndicator);
        }

        private static void OnTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SfListView)bindable).RefreshView();
        }
    }
}
