using ALTEVO.CALLAREL.Client.Helpers;
#if MERGED_ALT_VacationListPage_Layout
using ALTEVO.CALLAREL.Client.ViewModels.Vacations;
using ALTEVO.CALLAREL.Client.Views.BaseTypes;
#endif
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Converters;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Behaviors;
using Prism.Navigation;
using System.Security;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using ListSelectionMode = Syncfusion.ListView.XForms.SelectionMode;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class VacationListPage : ContentPage, IDestructible
    {
        private Grid mainGrid;
        private SfListView VacationListView;

        /// <summary>
        /// One vacation per row: a state-coloured bar, the vacation type, its period and duration,
        /// the state and the reason.
        /// </summary>
        private object LoadVacationItemTemplate()
        {
            var stateBar = new BoxView { WidthRequest = 6 };
            stateBar.SetBinding(BoxView.ColorProperty, new Binding("State", converter: GetResource<IValueConverter>("VacationStateToColorConverter")));
            Grid.SetRowSpan(stateBar, 3);

            var typeLabel = new Label { FontAttributes = FontAttributes.Bold, LineBreakMode = LineBreakMode.TailTruncation };
            typeLabel.SetBinding(Label.TextProperty, "VacationType.Name");
            typeLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            Grid.SetColumn(typeLabel, 1);

            var stateLabel = new Label { HorizontalOptions = LayoutOptions.End };
            stateLabel.SetBinding(Label.TextProperty, new Binding("State", converter: GetResource<IValueConverter>("EnumToTranslatedDescriptionConverter")));
            stateLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            Grid.SetColumn(stateLabel, 2);

            var dateConverter = GetResource<IValueConverter>("DateTimeOffsetToDisplayDateConverter");
            var startLabel = new Label();
            startLabel.SetBinding(Label.TextProperty, new Binding("Start", converter: dateConverter));
            var endLabel = new Label();
            endLabel.SetBinding(Label.TextProperty, new Binding("End", converter: dateConverter));
            var durationLabel = new Label();
            durationLabel.SetBinding(Label.TextProperty, "Duration");
            var durationTypeLabel = new Label();
            durationTypeLabel.SetBinding(Label.TextProperty, new Binding("DurationType", converter: GetResource<IValueConverter>("EnumToTranslatedDescriptionConverter")));
            var periodLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { startLabel, new Label { Text = "-" }, endLabel, durationLabel, durationTypeLabel }
            };
            Grid.SetRow(periodLayout, 1);
            Grid.SetColumn(periodLayout, 1);
            Grid.SetColumnSpan(periodLayout, 2);

            var reasonLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
            reasonLabel.SetBinding(Label.TextProperty, "Reason");
            reasonLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            Grid.SetRow(reasonLabel, 2);
            Grid.SetColumn(reasonLabel, 1);
            Grid.SetColumnSpan(reasonLabel, 2);

            var grid = new Grid
            {
                Padding = new Thickness(0, 0, 8, 8),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                Children = { stateBar, typeLabel, stateLabel, periodLayout, reasonLabel }
            };
            grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");
            return grid;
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
            actionBar.SetBinding(ListActionBar.SelectAllCommandProperty, "SelectAllItemsCommand");
            actionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            actionBar.SetBinding(ListActionBar.SelectionModeProperty, "SelectMode");
            actionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, "UnselectAllItemsCommand");
            actionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;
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
            VacationListView.SetBinding(SfListView.SelectionChangedCommandProperty, "OnSelectionChangedCommand");
            VacationListView.SetBinding(SfListView.SelectionModeProperty, "SelectMode");
            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = GetResource<IValueConverter>("SfItemTappedEventArgsConverter"),
                EventName = "ItemTapped"
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "EditVacationCommamd");
            VacationListView.Behaviors.Add(itemTappedBehavior);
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
            addButton.IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial");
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
            deleteButton.IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial");
            deleteButton.SetValue(FooterButton.IconFontImageProperty, "\uE872");
            deleteButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Delete"));
            deletePanel.Children.Add(deleteButton);

            var sendButton = new FooterButton
            {
                AutomationId = "Auto_Btn_VacationSend"
            };
            sendButton.SetBinding(SfButton.CommandProperty, "SendToApproveCommand");
            sendButton.IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial");
            sendButton.SetValue(FooterButton.IconFontImageProperty, "\uE163");
            sendButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Send"));
            deletePanel.Children.Add(sendButton);

            var cancelButton = new FooterButton
            {
                AutomationId = "Auto_Btn_VacationCancel"
            };
            cancelButton.SetBinding(SfButton.CommandProperty, "CancelVacationCommand");
            cancelButton.IconFontFamily = GetResource<OnPlatform<string>>("FontMaterial");
            cancelButton.SetValue(FooterButton.IconFontImageProperty, "\uE5C9");
            cancelButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Cancel"));
            deletePanel.Children.Add(cancelButton);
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
