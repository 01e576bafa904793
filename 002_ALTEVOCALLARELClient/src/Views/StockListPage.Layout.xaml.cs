/*
 * Builds the stock list page in code: registers group-header templates as resources, binds an
 * action bar, a warehouse label and a multi-select list to view-model properties, and overlays a
 * busy indicator.
 */
using ALTEVO.CALLAREL.Client.Converters;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class StockListPage : ContentPage, IDestructible
    {
        private Grid mainGrid;
        private SfListView StockListView;

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.Add("StockListGroupConverter", new StockListGroupConverter());

            var assemblyDateTemplate = new DataTemplate(LoadAssemblyDateTemplate);
            resources.Add("AssemblyDateTemplate", assemblyDateTemplate);

            var myTaskTemplate = LoadMyTaskTemplate();
            resources.Add("MyTaskTemplate", myTaskTemplate);

            var groupHeaderTemplateSelector = new StocklistGroupHeaderTemplateSelector
            {
                AssemblyDateHeaderTemplate = assemblyDateTemplate,
                MyTaskHeaderTemplate = myTaskTemplate
            };
            resources.Add("StocklistGroupHeaderTemplateSelector", groupHeaderTemplateSelector);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetBinding(TitleProperty, Localize("Hdr_StockList"));
            ViewModelLocator.SetAutowireViewModel(this, true);
            Resources = resources;

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            mainGrid = new Grid
            {
                StyleId = "mainGrid",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var actionBar = new ListActionBar();
            Grid.SetRow(actionBar, 0);
            actionBar.SetBinding(ListActionBar.FilterCommandProperty, "FilterStockListCommand");
            actionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            actionBar.SetBinding(ListActionBar.IsFilterActiveProperty, "IsListFiltered");
            actionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            actionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            actionBar.SetBinding(ListActionBar.SearchTextProperty, "SearchText", BindingMode.TwoWay);
            actionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            actionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            actionBar.SetBinding(ListActionBar.SwitchGroupingCommandProperty, "SwitchGroupCommand");
            mainGrid.Children.Add(actionBar);

            var warehousesLabel = new Label
            {
                Margin = new Thickness(16d, 0d, 16d, 0d)
            };
            Grid.SetRow(warehousesLabel, 1);
            warehousesLabel.SetBinding(Label.TextProperty, "SelectedWarehousesInfo");
            mainGrid.Children.Add(warehousesLabel);

            StockListView = new SfListView
            {
                StyleId = "StockListView",
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                AutomationId = "Auto_Viw_StockList",
                BackgroundColor = Color.Transparent,
                GroupHeaderSize = 48d,
                GroupHeaderTemplate = groupHeaderTemplateSelector,
                ItemSpacing = new Thickness(0d),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                Style = (Style)Application.Current.Resources["ListViewStyle"],
                ItemTemplate = new DataTemplate(LoadStockItemTemplate)
            };
            Grid.SetRow(StockListView, 2);
            StockListView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0d));
            StockListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            StockListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            mainGrid.Children.Add(StockListView);

            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator
            {
                Style = (Style)Application.Current.Resources["MainBusyIndicatorStyle"]
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private static BindingBase Localize(string key)
        {
            // Goes through the generic markup-extension interface so the localized text comes back
            // as a binding that SetBinding accepts.
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }
    }
}
