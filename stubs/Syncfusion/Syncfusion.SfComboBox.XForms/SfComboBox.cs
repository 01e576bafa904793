// Stand-in for Syncfusion.SfComboBox.XForms: SfComboBox as an entry for the text above a picker of the data
// source's items. Picking an item selects it and shows its DisplayMemberPath value, and raises SelectionChanged once
// the pick is taken (as the drop-down's own event, after the selection is set); a selection set in code raises it at
// once; erasing the text raises SelectionChanged with an empty value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : ContentView
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), propertyChanged: OnItemsChanged);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), propertyChanged: OnItemsChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged());

        /// <summary>
        /// Stored but not kept in step with SelectedItem in this stub, unlike Syncfusion's
        /// SfComboBox, where it holds the indices of the selected items.
        /// </summary>
        public static readonly BindableProperty SelectedIndicesProperty =
            BindableProperty.Create(nameof(SelectedIndices), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay);

        /// <summary>
        /// Stored but never read in this stub, so the picker lists every item, unlike Syncfusion's
        /// SfComboBox, which shows at most this many suggestions.
        /// </summary>
        public static readonly BindableProperty MaximumSuggestionProperty =
            BindableProperty.Create(nameof(MaximumSuggestion), typeof(int), typeof(SfComboBox), int.MaxValue);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfComboBox), string.Empty, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfComboBox)b).OnTextChanged((string)n));

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfComboBox), Color.Default);

        public static readonly BindableProperty WatermarkProperty =
            BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox));

        public static readonly BindableProperty WatermarkColorProperty =
            BindableProperty.Create(nameof(WatermarkColor), typeof(Color), typeof(SfComboBox), Color.Default);

        private readonly Entry _entry = new Entry();
        private readonly Picker _picker = new Picker();
        private INotifyCollectionChanged _observedSource;
        private bool _showingItems;
        private bool _picking;
        private List<object> _shownItems = new List<object>();

        public SfComboBox()
        {
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _entry.SetBinding(Entry.TextColorProperty, new Binding(nameof(TextColor), source: this));
            _entry.SetBinding(Entry.PlaceholderProperty, new Binding(nameof(Watermark), source: this));
            _entry.SetBinding(Entry.PlaceholderColorProperty, new Binding(nameof(WatermarkColor), source: this));
            _picker.SelectedIndexChanged += (s, e) =>
            {
                if (!_showingItems)
                {
                    _picking = true;
                    try
                    {
                        SelectedItem = _picker.SelectedIndex >= 0 ? _shownItems[_picker.SelectedIndex] : null;
                    }
                    finally
                    {
                        _picking = false;
                    }
                }
            };
            Content = new StackLayout { Spacing = 0, Children = { _entry, _picker } };
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public object SelectedIndices
        {
            get => GetValue(SelectedIndicesProperty);
            set => SetValue(SelectedIndicesProperty, value);
        }

        public int MaximumSuggestion
        {
            get => (int)GetValue(MaximumSuggestionProperty);
            set => SetValue(MaximumSuggestionProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public Color WatermarkColor
        {
            get => (Color)GetValue(WatermarkColorProperty);
            set => SetValue(WatermarkColorProperty, value);
        }

        /// <summary>
        /// Ignored in this stub, where the picker shows each item's display text, unlike
        /// Syncfusion's SfComboBox, which builds its drop-down items from this template.
        /// </summary>
        public DataTemplate ItemTemplate { get; set; }

        /// <summary>
        /// TokenSettings and TokensWrapMode are ignored in this stub, which shows no tokens, unlike
        /// Syncfusion's SfComboBox, which shows each selected item as a token in multiple
        /// selection.
        /// </summary>
        public TokenSettings TokenSettings { get; set; }

        public TokensWrapMode TokensWrapMode { get; set; }

        public bool IsSelectedItemsVisibleInDropDown { get; set; }

        /// <summary>
        /// Ignored in this stub, which never filters the items by the typed text, unlike
        /// Syncfusion's SfComboBox, whose filtering then matches letters regardless of accents.
        /// </summary>
        public bool IgnoreDiacritic { get; set; }

        public bool EnableAutoSize { get; set; }

        /// <summary>
        /// MaximumDropDownHeight, DropDownItemHeight and TextSize are ignored in this stub, unlike
        /// Syncfusion's SfComboBox, which sizes its drop-down, its items and its text by them.
        /// </summary>
        public double MaximumDropDownHeight { get; set; }

        public double DropDownItemHeight { get; set; }

        public double TextSize { get; set; }

        public void Clear()
        {
            SelectedItem = null;
            Text = string.Empty;
        }

        private string GetDisplayText(object item)
        {
            object value = string.IsNullOrEmpty(DisplayMemberPath)
                ? item
                : item?.GetType().GetProperty(DisplayMemberPath)?.GetValue(item);
            return value?.ToString() ?? string.Empty;
        }

        private void OnSelectedItemChanged()
        {
            _picker.SelectedIndex = _shownItems.IndexOf(SelectedItem);
            if (SelectedItem != null)
            {
                Text = GetDisplayText(SelectedItem);
            }
            var args = new SelectionChangedEventArgs(SelectedItem);
            if (_picking)
            {
                Device.BeginInvokeOnMainThread(() => SelectionChanged?.Invoke(this, args));
            }
            else
            {
                SelectionChanged?.Invoke(this, args);
            }
        }

        private void OnTextChanged(string text)
        {
            if (string.IsNullOrEmpty(text) && SelectedItem != null)
            {
                SelectedItem = null;
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(string.Empty));
            }
        }

        private static void OnItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var comboBox = (SfComboBox)bindable;
            if (comboBox._observedSource != null)
            {
                comboBox._observedSource.CollectionChanged -= comboBox.OnSourceCollectionChanged;
            }
            comboBox._observedSource = comboBox.DataSource as INotifyCollectionChanged;
            if (comboBox._observedSource != null)
            {
                comboBox._observedSource.CollectionChanged += comboBox.OnSourceCollectionChanged;
            }
            comboBox.ShowItems();
        }

        // Items the app changes in answer to a pick are shown once the drop-down has taken the pick.
        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_picking)
            {
                Device.BeginInvokeOnMainThread(ShowItems);
            }
            else
            {
                ShowItems();
            }
        }

        /// <summary>
        /// The drop-down shows the display texts of a copy of the data source's items, taken again on each change of
        /// the source, with the combo box's selection; a source cleared under a selected item leaves the selection to
        /// the app.
        /// </summary>
        private void ShowItems()
        {
            _showingItems = true;
            try
            {
                _shownItems = DataSource?.Cast<object>().ToList() ?? new List<object>();
                _picker.Items.Clear();
                foreach (object item in _shownItems)
                {
                    _picker.Items.Add(GetDisplayText(item));
                }
                _picker.SelectedIndex = _shownItems.IndexOf(SelectedItem);
            }
            finally
            {
                _showingItems = false;
            }
        }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public enum TokensWrapMode
    {
        Wrap
    }

    public enum DeleteButtonPlacement
    {
        Left
    }

    public class TokenSettings : Element
    {
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(TokenSettings), Color.Default);

        public static readonly BindableProperty SelectedBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectedBackgroundColor), typeof(Color), typeof(TokenSettings), Color.Default);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TokenSettings), Color.Default);

        public static readonly BindableProperty DeleteButtonColorProperty =
            BindableProperty.Create(nameof(DeleteButtonColor), typeof(Color), typeof(TokenSettings), Color.Default);

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        public Color SelectedBackgroundColor
        {
            get => (Color)GetValue(SelectedBackgroundColorProperty);
            set => SetValue(SelectedBackgroundColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color DeleteButtonColor
        {
            get => (Color)GetValue(DeleteButtonColorProperty);
            set => SetValue(DeleteButtonColorProperty, value);
        }

        public double CornerRadius { get; set; }

        public DeleteButtonPlacement DeleteButtonPlacement { get; set; }

        public double FontSize { get; set; }

        public LayoutOptions HorizontalOptions { get; set; }

        public LayoutOptions VerticalOptions { get; set; }

        public bool IsCloseButtonVisible { get; set; }
    }
}
