/*
 * Builds the check list view in code: a grid with a search action bar, a grouped list bound to
 * view-model properties and a confirm footer, with a busy indicator layered over it.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class CheckListContentView : ContentView, IDestructible
    {
        private Grid mainGrid;

        private SfListView CheckListView;

        private void InitializeComponent()
        {
            var rootGrid = new Grid();

            mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var actionBar = new ListActionBar();
            Grid.SetRow(actionBar, 0);
            actionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            actionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            actionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            actionBar.SetBinding(ListActionBar.SearchTextProperty, "SearchText", BindingMode.TwoWay);
            mainGrid.Children.Add(actionBar);

            CheckListView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                AutomationId = "Auto_Viw_CheckList",
                GroupHeaderSize = 48d,
                Style = (Style)GetResource("ListViewStyle")
            };
            Grid.SetRow(CheckListView, 1);
            CheckListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            CheckListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            CheckListView.SetBinding(SfListView.SelectedItemProperty, "SelectedItem");
            CheckListView.SetBinding(SfListView.SelectionModeProperty, "SelectMode");

            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventName = "ItemTapped",
                EventArgsConverter = (IValueConverter)GetResource("SfItemTappedEventArgsConverter")
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemTappedCommand");
            CheckListView.Behaviors.Add(itemTappedBehavior);

            CheckListView.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            CheckListView.ItemTemplate = new DataTemplate(new ItemTemplateLoader { root = this }.LoadDataTemplate);
            mainGrid.Children.Add(CheckListView);

            var footerGrid = new Grid
            {
                Style = (Style)GetResource("FooterActionBarGridStyle")
            };
            Grid.SetRow(footerGrid, 2);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var footerButtons = new StackLayout
            {
                Style = (Style)GetResource("FooterButtonStackLayoutStyle")
            };
            Grid.SetRow(footerButtons, 0);

            var confirmButton = new FooterButton
            {
                AutomationId = "Auto_Btn_CheckListConfirmAll",
                IconFontFamily = (OnPlatform<string>)GetResource("FontMaterial")
            };
            confirmButton.SetBinding(SfButton.CommandProperty, "ConfirmCommand");
            confirmButton.SetValue(FooterButton.IconFontImageProperty, "\uE877");
            confirmButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_ConfirmCheckList"));

            footerButtons.Children.Add(confirmButton);
            footerGrid.Children.Add(footerButtons);
            mainGrid.Children.Add(footerGrid);
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator
            {
                Style = (Style)GetResource("MainBusyIndicatorStyle")
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        /// <summary>
        /// Reads from the application-wide resource dictionary, so every key used above must
        /// already be defined there when InitializeComponent runs.
        /// </summary>
        private static object GetResource(string key)
        {
            return Application.Current.Resources[key];
        }

        private static BindingBase Localize(string key)
        {
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }
    }
}
