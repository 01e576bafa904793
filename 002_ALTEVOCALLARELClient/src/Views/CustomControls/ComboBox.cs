/*
 * A composite control: a StackLayout holding an Entry above a ListView, whose bindable properties
 * forward to those children as they change. Text typed in the entry is re-raised as TextChanged. A
 * list selection sets the two-way SelectedItem, and its change handler writes the item's display
 * text into the entry and raises SelectedItemChanged. A selection set from a binding therefore
 * fills the entry the same way as a tap.
 */
using System;
using System.Collections;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// An entry above a list of items: typing raises TextChanged (the page filters ItemsSource), tapping an item
    /// selects it, writes its EntryDisplayPath value into the entry and raises SelectedItemChanged.
    /// </summary>
    public class ComboBox : StackLayout
    {
        /// <summary>
        /// ItemsSource, Placeholder, EntryTextColor, ListViewHeightRequest and ItemTemplate copy a
        /// value into their child only when it changes, so a property left at its default is never
        /// pushed to the child.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBox),
                propertyChanged: (b, o, n) => ((ComboBox)b)._listView.ItemsSource = (IEnumerable)n);

        /// <summary>
        /// Two-way, so a tap in the list flows back to the bound view model. The change handler
        /// runs only when the value differs, so setting the same item again raises no
        /// SelectedItemChanged.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ComboBox)b).OnSelectedItemChanged());

        /// <summary>
        /// Names a public property of the selected item whose value the entry shows; when empty,
        /// the item's own ToString is used.
        /// </summary>
        public static readonly BindableProperty EntryDisplayPathProperty =
            BindableProperty.Create(nameof(EntryDisplayPath), typeof(string), typeof(ComboBox));

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(ComboBox),
                propertyChanged: (b, o, n) => ((ComboBox)b)._entry.Placeholder = (string)n);

        public static readonly BindableProperty EntryTextColorProperty =
            BindableProperty.Create(nameof(EntryTextColor), typeof(Color), typeof(ComboBox), Color.Default,
                propertyChanged: (b, o, n) => ((ComboBox)b)._entry.TextColor = (Color)n);

        public static readonly BindableProperty ListViewHeightRequestProperty =
            BindableProperty.Create(nameof(ListViewHeightRequest), typeof(double), typeof(ComboBox), -1d,
                propertyChanged: (b, o, n) => ((ComboBox)b)._listView.HeightRequest = (double)n);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ComboBox),
                propertyChanged: (b, o, n) => ((ComboBox)b)._listView.ItemTemplate = (DataTemplate)n);

        private readonly Entry _entry;
        private readonly ListView _listView;

        public ComboBox()
        {
            _entry = new Entry();
            _entry.TextChanged += (s, e) => TextChanged?.Invoke(this, e);
            _listView = new ListView();
            // Going through the SelectedItem setter, rather than writing the entry here, lets list
            // taps and bound changes share one path.
            _listView.ItemSelected += (s, e) => SelectedItem = e.SelectedItem;
            Children.Add(_entry);
            Children.Add(_listView);
        }

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public string EntryDisplayPath
        {
            get => (string)GetValue(EntryDisplayPathProperty);
            set => SetValue(EntryDisplayPathProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public Color EntryTextColor
        {
            get => (Color)GetValue(EntryTextColorProperty);
            set => SetValue(EntryTextColorProperty, value);
        }

        public double ListViewHeightRequest
        {
            get => (double)GetValue(ListViewHeightRequestProperty);
            set => SetValue(ListViewHeightRequestProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Not bindable: it reads and writes the entry's FontSize directly, so it cannot be a
        /// binding target.
        /// </summary>
        public double EntryFontSize
        {
            get => _entry.FontSize;
            set => _entry.FontSize = value;
        }

        private void OnSelectedItemChanged()
        {
            object item = SelectedItem;
            // Reflection looks up the property by name on the item's runtime type; a missing
            // property or a null item gives null and clears the entry. With EntryDisplayPath
            // "Name" and an item whose Name is "Pump", the entry shows Pump.
            object display = string.IsNullOrEmpty(EntryDisplayPath) ? item : item?.GetType().GetProperty(EntryDisplayPath)?.GetValue(item);
            _entry.Text = display?.ToString();
            // The index is always -1 because the item's position in ItemsSource is not looked up.
            SelectedItemChanged?.Invoke(this, new SelectedItemChangedEventArgs(item, -1));
        }
    }
}
