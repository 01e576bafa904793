/*
 * Builds the protocol list screen in code: a top action bar for searching, sorting and selecting,
 * a list of protocols that fills the space between, and a footer. The footer shows the add button
 * or the selection buttons, depending on the selection mode. A busy indicator is layered over the
 * whole grid. Controls bind by property path to the binding context they inherit.
 */
using PCLExt.FileStorage;
using Syncfusion.XForms.Buttons;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using WELDAVIK.DataModel.Domain;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Prism.Behaviors;
using Prism.Navigation;

using ALTEVO.CALLAREL.Client.Controllers;
using ALTEVO.CALLAREL.Client.Enums;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProtocolListContentView : ContentView, IDestructible
    {
        public ProtocolListContentView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.StyleId = "mainGrid";
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var listActionBar = new ListActionBar();
            Grid.SetRow(listActionBar, 0);
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, "SearchText", BindingMode.TwoWay);
            listActionBar.SetBinding(ListActionBar.SelectAllCommandProperty, "SelectAllItemsCommand");
            listActionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            listActionBar.SetBinding(ListActionBar.SelectionModeProperty, "SelectMode");
            listActionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            listActionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, "UnselectAllItemsCommand");
            listActionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;
            mainGrid.Children.Add(listActionBar);

            ProtocolListView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                AutomationId = "Auto_Viw_ProtocolList"
            };
            ProtocolListView.StyleId = "ProtocolListView";
            Grid.SetRow(ProtocolListView, 1);
            ProtocolListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            ProtocolListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            ProtocolListView.SetBinding(SfListView.SelectionChangedCommandProperty, "OnSelectionChangedCommand");
            ProtocolListView.SetBinding(SfListView.SelectionModeProperty, "SelectMode");
            ProtocolListView.Style = GetResource<Style>("ListViewStyle");

            var itemTappedBehavior = new EventToCommandBehavior();
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemTappedCommand");
            itemTappedBehavior.EventArgsConverter = GetResource<IValueConverter>("SfItemTappedEventArgsConverter");
            itemTappedBehavior.EventName = "ItemTapped";
            ProtocolListView.Behaviors.Add(itemTappedBehavior);

            ProtocolListView.ItemTemplate = new DataTemplate(LoadProtocolItemTemplate);
            mainGrid.Children.Add(ProtocolListView);

            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 2);
            footerGrid.Style = GetResource<Style>("FooterActionBarGridStyle");
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var defaultButtonsLayout = new StackLayout();
            Grid.SetRow(defaultButtonsLayout, 0);
            defaultButtonsLayout.SetBinding(IsVisibleProperty, new Binding("SelectMode",
                converter: GetResource<IValueConverter>("SelectionModeToInvertedVisibilityConverter")));
            defaultButtonsLayout.Style = GetResource<Style>("FooterButtonStackLayoutStyle");
            defaultButtonsLayout.Children.Add(CreateFooterButton("Auto_Btn_ProtocolAdd", "AddProtocolCommand", "\uE145", "Btn_AddProtocol"));
            footerGrid.Children.Add(defaultButtonsLayout);

            var selectionButtonsLayout = new StackLayout();
            Grid.SetRow(selectionButtonsLayout, 1);
            selectionButtonsLayout.SetBinding(IsVisibleProperty, new Binding("SelectMode",
                converter: GetResource<IValueConverter>("SelectionModeToVisibleConverter")));
            selectionButtonsLayout.Style = GetResource<Style>("FooterButtonStackLayoutStyle");
            selectionButtonsLayout.Children.Add(CreateFooterButton("Auto_Btn_ProtocolEdit", "EditProtocolCommand", "\uE3C9", "Btn_Edit"));
            selectionButtonsLayout.Children.Add(CreateFooterButton("Auto_Btn_ProtocolSync", "SyncProtocolsCommand", "\uE627", "Btn_Synchronize"));
            selectionButtonsLayout.Children.Add(CreateFooterButton("Auto_Btn_ProtocolDelete", "DeleteProtocolsCommand", "\uE872", "Btn_Delete"));
            selectionButtonsLayout.Children.Add(CreateFooterButton("Auto_Btn_ProtocolEmail", "EmailProtocolCommand", "\uE0BE", "Btn_Email"));
            selectionButtonsLayout.Children.Add(CreateFooterButton("Auto_Btn_ProtocolMerge", "MergeProtocolsCommand", "\uE252", "Btn_ProtocolMerge"));
            footerGrid.Children.Add(selectionButtonsLayout);

            mainGrid.Children.Add(footerGrid);

            var rootGrid = new Grid();
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator();
            busyIndicator.Style = GetResource<Style>("MainBusyIndicatorStyle");
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private static FooterButton CreateFooterButton(string automationId, string commandPath, string icon, string labelKey)
        {
            var button = new FooterButton();
            button.AutomationId = automationId;
            button.SetBinding(SfButton.CommandProperty, commandPath);
            button.IconFontFamily = GetResource<string>("FontMaterial");
            button.SetValue(FooterButton.IconFontImageProperty, icon);
            button.SetBinding(FooterButton.IconLabelProperty, Localize(labelKey));
            return button;
        }

        /// <summary>
        /// Gets a binding from the localization extension by calling ProvideValue with no service
        /// provider.
        /// </summary>
        private static BindingBase Localize(string key)
        {
            var extension = new LocalizeExtension { Key = key };
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(null);
        }

        private static T GetResource<T>(string key)
        {
            // The cast throws when the stored resource is of another type than T.
            return (T)Application.Current.Resources[key];
        }
    }
}
