// Stand-in for Syncfusion.Buttons.XForms: SfChipGroup shows one chip (a plain button) per item of ItemsSource in
// its chip layout. A tap on a chip selects it (Choice) or adds it to / removes it from SelectedItems (Filter).
using System;
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// Syncfusion's SfChipsType also has Input and Action; this stub offers only these two.
    /// </summary>
    public enum SfChipsType
    {
        Choice,
        Filter
    }

    public class SfChipGroup : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfChipGroup), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty DisplayMemberPathProperty =
            BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfChipGroup), propertyChanged: OnChipsChanged);

        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(SfChipsType), typeof(SfChipGroup), SfChipsType.Choice);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedItemsProperty =
            BindableProperty.Create(nameof(SelectedItems), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay);

        public static readonly BindableProperty ChipLayoutProperty =
            BindableProperty.Create(nameof(ChipLayout), typeof(Layout<View>), typeof(SfChipGroup), propertyChanged: OnChipsChanged);

        public SfChipGroup()
        {
            ChipLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
        }

        public event EventHandler<Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public SfChipsType Type
        {
            get => (SfChipsType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public object SelectedItems
        {
            get => GetValue(SelectedItemsProperty);
            set => SetValue(SelectedItemsProperty, value);
        }

        public Layout<View> ChipLayout
        {
            get => (Layout<View>)GetValue(ChipLayoutProperty);
            set => SetValue(ChipLayoutProperty, value);
        }

        private void OnChipTapped(object item)
        {
            if (Type == SfChipsType.Filter && SelectedItems is IList selectedItems)
            {
                if (selectedItems.Contains(item))
                {
                    selectedItems.Remove(item);
                }
                else
                {
                    selectedItems.Add(item);
                }
            }
            else
            {
                SelectedItem = item;
            }
            // In this stub the arguments carry nothing. Syncfusion's carry the added and removed
            // items.
            SelectionChanged?.Invoke(this, new Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs());
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chipGroup = (SfChipGroup)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= chipGroup.OnItemsCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += chipGroup.OnItemsCollectionChanged;
            }
            OnChipsChanged(bindable, oldValue, newValue);
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnChipsChanged(this, null, null);
        }

        private static void OnChipsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var chipGroup = (SfChipGroup)bindable;
            Layout<View> layout = chipGroup.ChipLayout;
            chipGroup.Content = layout;
            layout.Children.Clear();
            if (chipGroup.ItemsSource == null)
            {
                return;
            }
            foreach (object item in chipGroup.ItemsSource)
            {
                object text = string.IsNullOrEmpty(chipGroup.DisplayMemberPath)
                    ? item
                    : item?.GetType().GetProperty(chipGroup.DisplayMemberPath)?.GetValue(item);
                // Each chip is a plain button that looks the same whether selected or not.
                // Syncfusion's chips show their selection.
                var chip = new Button { Text = text?.ToString() };
                chip.Clicked += (s, e) => chipGroup.OnChipTapped(item);
                layout.Children.Add(chip);
            }
        }
    }
}
