/*
 * Builds the action bar's visual tree in code as a grid of four rows: a main bar, a search bar, a
 * selection bar and a reorder bar. Each bar is a horizontal stack of icon buttons that share one
 * style, and each button's Clicked handler is wired when the button is created. The labels and the
 * search entry bind to properties of the control itself. The public events declared here let the
 * hosting page respond to the bar.
 */
using ALTEVO.CALLAREL.Client.Converters;
using Syncfusion.XForms.Buttons;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    public partial class ListActionBar : ContentView
    {
        /// <summary>
        /// These bar and button fields stay null until InitializeComponent assigns them.
        /// </summary>
        private StackLayout MainBar;
        private SfButton ExpandCollapseToggleButton;
        private SfButton SwitchViewButton;
        private SfButton SelectionBarOpenButton;
        private SfButton ReorderOpenButton;
        private SfButton FilterButton;
        private SfButton SortButton;
        private SfButton SwitchGroupingButton;
        private SfButton SearchBarOpenButton;
        private StackLayout SearchBar;
        private SfButton SearchBarCloseButton;
        private CustomEntryHideKeyboard SearchBarEntry;
        private SfButton SearchBarClearButton;
        private StackLayout SelectionBar;
        private SfButton SelectionBarSelectAllButton;
        private SfButton SelectionBarCloseButton;
        private StackLayout ReorderBar;
        private SfButton ReorderCloseButton;
        private SfButton ReorderAcceptButton;

        // LAYOUT
        private void InitializeComponent()
        {
            var isActiveToColorConverter = new IsActiveToColorConverter();
            Resources.Add("IsActiveToColorConverter", isActiveToColorConverter);

            var barStacklayoutStyle = new Style(typeof(StackLayout));
            barStacklayoutStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 1d });
            barStacklayoutStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            barStacklayoutStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            Resources.Add("BarStacklayoutStyle", barStacklayoutStyle);

            var actionBarButtonStyle = new Style(typeof(SfButton));
            actionBarButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = GetAppResource("ListBarIconSize") });
            actionBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BorderColorProperty, Value = Color.Transparent });
            actionBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent });
            actionBarButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = GetAppResource("IconFontColor") });
            actionBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            actionBarButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = GetAppResource("FontMaterial") });
            actionBarButtonStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 42d });
            actionBarButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 48d });
            Resources.Add("ActionBarButtonStyle", actionBarButtonStyle);

            var grid = new Grid
            {
                ColumnSpacing = 0,
                HeightRequest = 48,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // MAIN BAR
            MainBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = barStacklayoutStyle
            };
            Grid.SetRow(MainBar, 0);

            var mainInfoLabel = new Label
            {
                Margin = new Thickness(16, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                VerticalTextAlignment = TextAlignment.Center
            };
            mainInfoLabel.SetBinding(Label.TextProperty, new Binding("InfoText", source: this));
            mainInfoLabel.SetBinding(Label.TextColorProperty, new Binding("IsFilterActive", converter: isActiveToColorConverter, source: this));
            MainBar.Children.Add(mainInfoLabel);

            ExpandCollapseToggleButton = CreateActionBarButton("\uE8D5", ExpandCollapseToggle_OnClicked, actionBarButtonStyle, true);
            MainBar.Children.Add(ExpandCollapseToggleButton);

            SwitchViewButton = CreateActionBarButton("\uF1C3", SwitchViewButton_OnTapped, actionBarButtonStyle, true);
            MainBar.Children.Add(SwitchViewButton);

            SelectionBarOpenButton = CreateActionBarButton("\uE3C6", SelectionBarOpenButton_OnTapped, actionBarButtonStyle, true);
            MainBar.Children.Add(SelectionBarOpenButton);

            ReorderOpenButton = CreateActionBarButton("\uE16D", ReorderOpenButton_OnTapped, actionBarButtonStyle, true);
            MainBar.Children.Add(ReorderOpenButton);

            FilterButton = CreateActionBarButton("\uEF4F", FilterButton_OnTapped, actionBarButtonStyle, true);
            FilterButton.SetBinding(SfButton.TextColorProperty, new Binding("IsFilterActive", converter: isActiveToColorConverter, source: this));
            MainBar.Children.Add(FilterButton);

            SortButton = CreateActionBarButton("\uE164", SortButton_OnTapped, actionBarButtonStyle, true);
            SortButton.SetBinding(SfButton.TextColorProperty, new Binding("IsSortActive", converter: isActiveToColorConverter, source: this));
            MainBar.Children.Add(SortButton);

            SwitchGroupingButton = CreateActionBarButton("\uE53B", SwitchGroupingButton_OnTapped, actionBarButtonStyle, true);
            MainBar.Children.Add(SwitchGroupingButton);

            SearchBarOpenButton = CreateActionBarButton("\uE8B6", SearchBarOpenButton_OnTapped, actionBarButtonStyle, true);
            MainBar.Children.Add(SearchBarOpenButton);

            grid.Children.Add(MainBar);

            // SEARCH BAR
            SearchBar = new StackLayout
            {
                Style = barStacklayoutStyle
            };
            Grid.SetRow(SearchBar, 1);

            SearchBarCloseButton = CreateActionBarButton("\uE5C4", SearchBarCloseButton_OnTapped, actionBarButtonStyle, false);
            SearchBar.Children.Add(SearchBarCloseButton);

            SearchBarEntry = new CustomEntryHideKeyboard();
            SearchBarEntry.SetDynamicResource(VisualElement.BackgroundColorProperty, "EntryBackgroundColor");
            SearchBarEntry.FontSize = Device.GetNamedSize(NamedSize.Small, SearchBarEntry);
            SearchBarEntry.SetDynamicResource(Entry.TextColorProperty, "EntryFontColor");
            SearchBarEntry.HorizontalOptions = LayoutOptions.FillAndExpand;
            SearchBarEntry.SetBinding(Entry.PlaceholderProperty, new Binding("SearchPlaceholder", source: this));
            SearchBarEntry.SetBinding(Entry.TextProperty, new Binding("SearchText", BindingMode.TwoWay, source: this));
            SearchBarEntry.TextChanged += SearchBarEntry_TextChanged;
            SearchBarEntry.VerticalOptions = LayoutOptions.Center;
            SearchBar.Children.Add(SearchBarEntry);

            SearchBarClearButton = CreateActionBarButton("\uE5CD", SearchBarClearButton_OnTapped, actionBarButtonStyle, false);
            SearchBar.Children.Add(SearchBarClearButton);

            grid.Children.Add(SearchBar);

            // SELECTION BAR
            SelectionBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Style = barStacklayoutStyle
            };
            Grid.SetRow(SelectionBar, 2);

            var selectionInfoLabel = new Label
            {
                Margin = new Thickness(16, 0, 16, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            selectionInfoLabel.SetBinding(Label.TextProperty, new Binding("InfoText", source: this));
            selectionInfoLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            SelectionBar.Children.Add(selectionInfoLabel);

            SelectionBarSelectAllButton = CreateActionBarButton("\uE162", SelectionBarSelectAllButton_OnTapped, actionBarButtonStyle, true);
            SelectionBar.Children.Add(SelectionBarSelectAllButton);

            SelectionBarCloseButton = CreateActionBarButton("\uE5CD", SelectionBarCloseButton_OnTapped, actionBarButtonStyle, true);
            SelectionBar.Children.Add(SelectionBarCloseButton);

            grid.Children.Add(SelectionBar);

            // REORDER BAR
            ReorderBar = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = barStacklayoutStyle
            };
            Grid.SetRow(ReorderBar, 3);

            ReorderCloseButton = CreateActionBarButton("\uE5CD", ReorderCloseButton_OnTapped, actionBarButtonStyle, true);
            ReorderBar.Children.Add(ReorderCloseButton);

            ReorderAcceptButton = CreateActionBarButton("\uE876", ReorderAcceptButton_OnTapped, actionBarButtonStyle, true);
            ReorderBar.Children.Add(ReorderAcceptButton);

            grid.Children.Add(ReorderBar);

            Content = grid;
        }

        /// <summary>
        /// The value is read once, when the style is built, so later changes to that application
        /// resource won't reach the style, unlike the SetDynamicResource calls on the entry.
        /// </summary>
        private static object GetAppResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// When alignEnd is true, the button is pushed to the end of its bar. The search buttons
        /// pass false so the entry between them can fill the row.
        /// </summary>
        private static SfButton CreateActionBarButton(string glyph, EventHandler<EventArgs> clicked, Style style, bool alignEnd)
        {
            var button = new SfButton();
            button.Clicked += clicked;
            if (alignEnd)
            {
                button.HorizontalOptions = LayoutOptions.End;
            }
            button.Style = style;
            button.Text = glyph;
            return button;
        }

        public event EventHandler<EventArgs> ExpandCollapseClicked;

        // SWITCH VIEWS
        public event EventHandler<EventArgs> SwitchViewClicked;

        // SELECTION BAR
        public event EventHandler<EventArgs> SelectionOpenClicked;

        // REORDER BAR
        public event EventHandler<EventArgs> ReorderOpenClicked;

        // FILTER
        public event EventHandler<EventArgs> FilterClicked;

        // SORT
        public event EventHandler<EventArgs> SortClicked;

        // SWITCH GROUPING
        public event EventHandler<EventArgs> SwitchGroupingClicked;

        // SEARCH
        public event EventHandler<EventArgs> SearchBarOpenClicked;

        public event EventHandler<EventArgs> SearchBarCloseClicked;

        public event EventHandler<EventArgs> OnSearch;

        bool searchResetHandled = false;

        /// <summary>
        /// Raises OnSearch with empty args. Listeners get the typed text through the two-way
        /// SearchText binding, not from the event.
        /// </summary>
        private void SearchBarEntry_Completed(object sender, EventArgs e)
        {
            OnSearch?.Invoke(this, EventArgs.Empty);
        }

        // SELECTION
        public event EventHandler<EventArgs> SelectionSelectAllClicked;

        public event EventHandler<EventArgs> SelectionCloseClicked;

        public event EventHandler<EventArgs> ReorderCancelClicked;

        public event EventHandler<EventArgs> ReorderFinishClicked;

    }
}
