// Stand-in for Syncfusion.SfTabView.XForms: SfTabView shows a header button per tab item and the content of the
// selected item; tapping a header selects its tab.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public class SfTabItem : View
    {
        public View Content { get; set; }

        public string Title { get; set; }

        public string IconFont { get; set; }

        public string FontIconFontFamily { get; set; }
    }

    public enum SelectionIndicatorPosition
    {
        Bottom
    }

    public class SelectionIndicatorSettings : BindableObject
    {
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(SelectionIndicatorSettings), Color.Default);

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public int AnimationDuration { get; set; }

        public SelectionIndicatorPosition Position { get; set; }

        public double StrokeThickness { get; set; }
    }

    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfTabView)b).ShowTabs());

        private readonly StackLayout _headers = new StackLayout { Orientation = StackOrientation.Horizontal };
        private readonly ContentView _selectedContent = new ContentView();

        public SfTabView()
        {
            Items.CollectionChanged += (s, e) => ShowTabs();
            Content = new StackLayout { Spacing = 0, Children = { _headers, _selectedContent } };
        }

        public ObservableCollection<SfTabItem> Items { get; } = new ObservableCollection<SfTabItem>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        /// <summary>
        /// These settings are kept but never read, so no selection indicator is drawn, unlike the
        /// Syncfusion control, which draws one from them.
        /// </summary>
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; } = new SelectionIndicatorSettings();

        /// <summary>
        /// Ignored in this stub: no scroll buttons are ever shown beside the header row.
        /// </summary>
        public bool IsScrollButtonEnabled { get; set; }

        private void ShowTabs()
        {
            _headers.Children.Clear();
            for (int i = 0; i < Items.Count; i++)
            {
                int index = i;
                var header = new Button { Text = Items[i].Title, AutomationId = Items[i].AutomationId };
                header.Clicked += (s, e) => SelectedIndex = index;
                _headers.Children.Add(header);
            }
            _selectedContent.Content = SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex].Content : null;
        }
    }
}
