using System;
using System.Threading;
#if MERGED_ALT_StockListPage_StockItemTemplate
using ALTEVO.CALLAREL.Client.Enums;
using ALTEVO.CALLAREL.Client.Messages;
using CrossCalendar.Core.Models;
#endif
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Localization;
using Prism;
using Prism.Events;
using Prism.Navigation;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class StockListPage : ContentPage, IDestructible
    {
#if MERGED_ALT_StockListPage_StockItemTemplate
        #region Fields
        int _offset;
        bool _isLoadingData;
        StockListViewModel _viewModel;
        private CancellationTokenSource _loadMoreItemsCts;
        #endregion

        #region Constructors
        public StockListPage()
        {
            InitializeComponent();
        }

        public StockListPage(StockListViewModel stockListViewModel) : this()
        {
            // The page keeps its own typed reference to the view model because OnAppearing uses it
            // directly; with the parameterless constructor it stays null and OnAppearing fails.
            BindingContext = _viewModel = stockListViewModel;
            // This subscription must be removed in Destroy, otherwise the view model keeps the
            // page alive through the handler.
            stockListViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }
        #endregion
#endif

        #region Private methods

#if MERGED_ALT_StockListPage_StockItemTemplate
        #region Events
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The list reloads every time the page appears, including on return from another page,
            // not only on first open. Because this is async void, an exception from LoadListItems
            // is not observed by any caller.
            await _viewModel.LoadListItems();
        }

        void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Clearing the selection whenever the item list is replaced leaves no highlighted row
            // pointing at an item that is no longer in the new collection.
            if (e.PropertyName == nameof(StockListViewModel.StockItems))
                stockListView.SelectedItem = null;
        }
        #endregion
#endif

        #region Templates
        /// <summary>
        /// Builds one list row in code: material name and number on the left, stocked/required
        /// amount with unit on the right, then the batches and a divider.
        /// </summary>
        View LoadStockItemTemplate()
        {
            var materialNameLabel = new Label
            {
                FontSize = (double)GetResource("ListItemFirstLineFontSize"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            materialNameLabel.SetBinding(Label.TextProperty, "MaterialName");
            materialNameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");

            var materialNumberLabel = new Label
            {
                FontSize = (double)GetResource("ListItemSecondLineFontSize"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            materialNumberLabel.SetBinding(Label.TextProperty, "MaterialNumber");
            materialNumberLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");

            var materialLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            materialLayout.Children.Add(materialNameLabel);
            materialLayout.Children.Add(materialNumberLabel);

            var quantityGrid = new Grid
            {
                ColumnSpacing = 8,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Column 1 holds only the "/" separator, so it gets a fixed width of 8 while the other
            // columns size to their text.
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            quantityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var stockQuantityLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(stockQuantityLabel, 0);
            stockQuantityLabel.SetBinding(Label.TextProperty, "StockQuantity");
            // The stocked amount changes colour from the item's IsMaterialMissing flag through the
            // converter; the required amount and unit always keep the primary text colour.
            stockQuantityLabel.SetBinding(Label.TextColorProperty, new Binding("IsMaterialMissing",
                converter: (IValueConverter)GetResource("StockListIsMaterialMissingBoolToColorConverter")));
            quantityGrid.Children.Add(stockQuantityLabel);

            var separatorLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "/",
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(separatorLabel, 1);
            separatorLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            quantityGrid.Children.Add(separatorLabel);

            var requiredQuantityLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(requiredQuantityLabel, 2);
            requiredQuantityLabel.SetBinding(Label.TextProperty, "RequiredQuantity");
            requiredQuantityLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            quantityGrid.Children.Add(requiredQuantityLabel);

            var quantityUnitLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                MinimumWidthRequest = 40,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(quantityUnitLabel, 3);
            quantityUnitLabel.SetBinding(Label.TextProperty, "QuantityUnit");
            quantityUnitLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            quantityGrid.Children.Add(quantityUnitLabel);

            // The left margin of 48 is shared by the info row, the batches and the divider so all
            // three line up.
            var stockInfoLayout = new StackLayout
            {
                Margin = new Thickness(48, 0, 16, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Each row gets an automation id built from the item's Id, for example Id 42 gives
            // "Auto_Itm_StockInfo_42", so UI tests can find a specific material.
            stockInfoLayout.SetBinding(Element.AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_StockInfo_{0}"));
            stockInfoLayout.Children.Add(materialLayout);
            stockInfoLayout.Children.Add(quantityGrid);

            var batchesLayout = new StackLayout
            {
                Margin = new Thickness(48, 4, 16, 0),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            batchesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Batches");
            // Every entry in the item's Batches collection is rendered with the view built by
            // CreateBatchItemView, stacked vertically under the material row.
            BindableLayout.SetItemTemplate(batchesLayout, new DataTemplate(LoadBatchItemTemplate));

            var divider = new BoxView
            {
                Margin = new Thickness(48, 4, 16, 2),
                Style = (Style)GetResource("HorizontalDividerStyle"),
                VerticalOptions = LayoutOptions.End
            };

            var itemLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            itemLayout.Children.Add(stockInfoLayout);
            itemLayout.Children.Add(batchesLayout);
            itemLayout.Children.Add(divider);

            return itemLayout;
        }

        object GetResource(string key)
        {
            // Page-level resources take precedence over application resources, so a key defined on
            // this page overrides the app-wide value. When neither holds the key, the application
            // dictionary indexer throws KeyNotFoundException.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
        #endregion
        #endregion

#if MERGED_ALT_StockListPage_StockItemTemplate
        #region Public methods
        public void Destroy()
        {
            // Unsubscribes from whatever view model is the current binding context, which is the
            // one subscribed in the constructor unless the binding context was replaced since.
            if (BindingContext is StockListViewModel viewModel)
                viewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }
        #endregion
#endif
    }
}
