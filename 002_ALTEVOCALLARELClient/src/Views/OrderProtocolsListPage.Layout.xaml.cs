using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IosPage = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace ALTEVO.CALLAREL.Client.Views {
    public partial class OrderProtocolsListPage : ContentPage, IDestructible {
        private Grid mainGrid;
        private SfListView ProtocolListView;

        /// <summary>
        /// Builds the page in code. mainGrid rows are the header, a 2-unit divider, the action bar,
        /// the list taking the remaining height, and the footer; the footer's two button rows are
        /// toggled by SelectMode.
        /// </summary>
        private void InitializeComponent() {
            this.SetValue(IosPage.UseSafeAreaProperty, true);
            this.SetBinding(TitleProperty, Localize("Hdr_Protocols"));
            this.SetValue(ViewModelLocator.AutowireViewModelProperty, true);

            var rootGrid = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            mainGrid = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header
            var headerLayout = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(16d)
            };
            Grid.SetRow(headerLayout, 0);
            var captionLabel = new Label();
            captionLabel.SetBinding(Label.TextProperty, Localize("Lbl_OrdersProtocols"));
            captionLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            headerLayout.Children.Add(captionLabel);
            var orderReferenceLabel = new Label();
            orderReferenceLabel.SetBinding(Label.TextProperty, new Binding("MyTaskItem.OrderReference"));
            orderReferenceLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            headerLayout.Children.Add(orderReferenceLabel);
            mainGrid.Children.Add(headerLayout);

            var divider = new BoxView {
                Style = FindAppResource<Style>("HorizontalDividerStyle"),
                HeightRequest = 2d
            };
            Grid.SetRow(divider, 1);
            mainGrid.Children.Add(divider);

            // Search, sort and selection bar
            var listActionBar = new ListActionBar();
            Grid.SetRow(listActionBar, 2);
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, new Binding("ListInfo"));
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, new Binding("SearchCommand"));
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
            listActionBar.SetBinding(ListActionBar.SelectAllCommandProperty, new Binding("SelectAllItemsCommand"));
            listActionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            listActionBar.SetBinding(ListActionBar.SelectionModeProperty, new Binding("SelectMode"));
            listActionBar.SetBinding(ListActionBar.SortCommandProperty, new Binding("SortCommand"));
            listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, new Binding("IsListSorted"));
            listActionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, new Binding("UnselectAllItemsCommand"));
            listActionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;
            mainGrid.Children.Add(listActionBar);

            // Protocol list
            ProtocolListView = new SfListView {
                AutoFitMode = AutoFitMode.DynamicHeight,
                AutomationId = "Auto_Viw_ProtocolList",
                Style = FindAppResource<Style>("ListViewStyle")
            };
            Grid.SetRow(ProtocolListView, 3);
            ProtocolListView.SetBinding(SfListView.DataSourceProperty, new Binding("ItemsDs"));
            ProtocolListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("Items"));
            ProtocolListView.SetBinding(SfListView.SelectionChangedCommandProperty, new Binding("OnSelectionChangedCommand"));
            ProtocolListView.SetBinding(SfListView.SelectionModeProperty, new Binding("SelectMode"));
            var openProtocolBehavior = new EventToCommandBehavior {
                EventArgsConverter = FindAppResource<IValueConverter>("SfItemTappedEventArgsConverter"),
                EventName = "ItemTapped"
            };
            openProtocolBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("OpenProtocolCommand"));
            ProtocolListView.Behaviors.Add(openProtocolBehavior);
#if MERGED_ALT_OrderProtocolsListPage_Layout
            var itemTemplate = new DataTemplate();
            var protocolItemTemplate = new ProtocolItemTemplate();
            protocolItemTemplate.parentValues = new object[] { itemTemplate, ProtocolListView, mainGrid, rootGrid, this };
            protocolItemTemplate.root = this;
            itemTemplate = new DataTemplate(protocolItemTemplate.LoadDataTemplate);
            protocolItemTemplate.parentValues[0] = itemTemplate;
            ProtocolListView.ItemTemplate = itemTemplate;
#endif
            ProtocolListView.ItemTemplate = new DataTemplate(CreateProtocolItemView);
            mainGrid.Children.Add(ProtocolListView);

            // Footer
            var footerGrid = new Grid {
                Style = FindAppResource<Style>("FooterActionBarGridStyle")
            };
            Grid.SetRow(footerGrid, 4);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var browseButtons = new StackLayout {
                Style = FindAppResource<Style>("FooterButtonStackLayoutStyle")
            };
            Grid.SetRow(browseButtons, 0);
            browseButtons.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectMode", converter: FindAppResource<IValueConverter>("SelectionModeToInvertedVisibilityConverter")));
            browseButtons.Children.Add(CreateFooterButton("Auto_Btn_ProtocolSync", "SyncProtocolsCommand", "FontMaterial", "\uE627", "Btn_Synchronize"));
            footerGrid.Children.Add(browseButtons);

            var selectionButtons = new StackLayout {
                Style = FindAppResource<Style>("FooterButtonStackLayoutStyle")
            };
            Grid.SetRow(selectionButtons, 1);
            selectionButtons.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("SelectMode", converter: FindAppResource<IValueConverter>("SelectionModeToVisibleConverter")));
            selectionButtons.Children.Add(CreateFooterButton("Auto_Btn_ProtocolEdit", "EditProtocolCommand", "FontMaterial", "\uE3C9", "Btn_Edit"));
            selectionButtons.Children.Add(CreateFooterButton("Auto_Btn_ProtocolSignUser", "SignUserCommand", "FontAwesome", "\uF5B7", "Btn_SignUser"));
            selectionButtons.Children.Add(CreateFooterButton("Auto_Btn_ProtocolSignCustomer", "SignCustomerCommand", "FontAwesome", "\uF5B7", "Btn_SignCustomer"));
            footerGrid.Children.Add(selectionButtons);

            mainGrid.Children.Add(footerGrid);
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator {
                Style = FindAppResource<Style>("MainBusyIndicatorStyle")
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private static FooterButton CreateFooterButton(string automationId, string commandPath, string fontKey, string icon, string labelKey) {
            var button = new FooterButton {
                AutomationId = automationId
            };
            button.SetBinding(SfButton.CommandProperty, new Binding(commandPath));
            // Read once at creation; later resource changes don't update the icon font.
            button.IconFontFamily = FindAppResource<OnPlatform<string>>(fontKey);
            button.SetValue(FooterButton.IconFontImageProperty, icon);
            button.SetBinding(FooterButton.IconLabelProperty, Localize(labelKey));
            return button;
        }

        /// <summary>
        /// ProvideValue gets a null service provider, so the extension must not need one.
        /// </summary>
        private static BindingBase Localize(string key) {
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }

        /// <summary>
        /// Throws if the key is absent or its value is not a T, so the resources must exist before
        /// the page is built.
        /// </summary>
        private static T FindAppResource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }
    }
}
