using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels.Vacations;
using ALTEVO.CALLAREL.Client.Views.BaseTypes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Converters;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Navigation;
using System.Security;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using ListSelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VacationListPage : ContentPage, IDestructible
    {
        public VacationListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Root grid layers the busy indicator over mainGrid, since it is added last.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("VacationStateToColorConverter", new VacationStateToColorConverter());

            SetBinding(Page.TitleProperty, Localize("Hdr_Vacations"));
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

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
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var actionBar = new ListActionBar();
            Grid.SetRow(actionBar, 0);
            actionBar.SetBinding(ListActionBar.FilterCommandProperty, "FilterVacationsCommand");
            actionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            actionBar.SetBinding(ListActionBar.IsFilterActiveProperty, "IsListFiltered");
            actionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            actionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            actionBar.SetBinding(ListActionBar.SearchTextProperty, "SearchText", BindingMode.TwoWay);
            actionBar.SetValue(ListActionBar.SelectionModeProperty, ListSelectionMode.Multiple);
            actionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            actionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            mainGrid.Children.Add(actionBar);

            VacationListView = new SfListView
            {
                StyleId = "VacationListView",
                AutomationId = "Auto_Viw_VacationList"
            };
            Grid.SetRow(VacationListView, 1);
            VacationListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            VacationListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            VacationListView.SetValue(SfListView.SelectionModeProperty, ListSelectionMode.Multiple);
            VacationListView.Style = GetResource<Style>("CardLayoutListViewStyle");
            VacationListView.SetValue(SfListView.ItemTemplateProperty, new DataTemplate(LoadVacationItemTemplate));
            mainGrid.Children.Add(VacationListView);

            var footerGrid = new Grid
            {
                Style = GetResource<Style>("FooterActionBarGridStyle")
            };
            Grid.SetRow(footerGrid, 2);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var addPanel = new StackLayout();
            Grid.SetRow(addPanel, 0);
            addPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectMode", converter: GetResource<IValueConverter>("SelectionModeToInvertedVisibilityConverter")));
            addPanel.Style = GetResource<Style>("FooterButtonStackLayoutStyle");

            var addButton = new FooterButton
            {
                AutomationId = "Auto_Btn_VacationAdd"
            };
            addButton.SetBinding(SfButton.CommandProperty, "AddVacationCommamd");
            addButton.IconFontFamily = GetResource<string>("FontMaterial");
            addButton.SetValue(FooterButton.IconFontImageProperty, "\uE145");
            addButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Add"));
            addPanel.Children.Add(addButton);
            footerGrid.Children.Add(addPanel);

            var deletePanel = new StackLayout();
            Grid.SetRow(deletePanel, 1);
            deletePanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectMode", converter: GetResource<IValueConverter>("SelectionModeToVisibleConverter")));
            deletePanel.Style = GetResource<Style>("FooterButtonStackLayoutStyle");

            var deleteButton = new FooterButton
            {
                AutomationId = "Auto_Btn_VacationDelete"
            };
            deleteButton.SetBinding(SfButton.CommandProperty, "DeleteVacationCommamd");
            deleteButton.IconFontFamily = GetResource<string>("FontMaterial");
            deleteButton.SetValue(FooterButton.IconFontImageProperty, "\uE872");
            deleteButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Delete"));
            deletePanel.Children.Add(deleteButton);
            footerGrid.Children.Add(deletePanel);

            mainGrid.Children.Add(footerGrid);
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator
            {
                Style = GetResource<Style>("MainBusyIndicatorStyle")
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        /// <summary>
        /// Builds the binding a XAML {Localize} markup would give, so titles and labels follow the
        /// localization source; ProvideValue gets a null service provider.
        /// </summary>
        private static BindingBase Localize(string key)
        {
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }

        /// <summary>
        /// Reads only application-level resources; a missing key throws, and a wrong type fails the
        /// cast.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }
    }
}
