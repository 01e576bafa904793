using System;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkingTimeListContentView : ContentView, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Holds this instance under the name ThisContentView, which is also registered in the name
        /// scope.
        /// </summary>
        private WorkingTimeListContentView ThisContentView;
        private Grid mainGrid;
        private SfListView WorkingTimeListView;

        public WorkingTimeListContentView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because the handlers it wires up need the action bar
            // and list view to exist already.
            SubcribeEvents();
        }

        #region === Init Methods ===

        /// <summary>
        /// Builds the main visual tree of the view and sets it as its content.
        /// </summary>
        private void InitializeComponent()
        {
            ThisContentView = this;

            this.Resources = new ResourceDictionary()
            {
                {
                    "WorkingTimeHeaderTemplate",
                    new DataTemplate(() =>
                    {
                        return new StackLayout()
                        {
                            BackgroundColor = (Color)Application.Current.Resources["AppBackgroundColor"]
                        };
                    })
                }
            };

            // Main visual tree
            Grid rootGrid = new Grid();
            rootGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBackgroundColor");

            // First grid layer
            mainGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition()
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition()
                    {
                        Height = GridLength.Star
                    },
                    new RowDefinition()
                    {
                        Height = GridLength.Auto
                    },
                }
            };

            // Action bar
            ListActionBar listActionBar = new ListActionBar();
            Grid.SetRow(listActionBar, 0);
            listActionBar.SetBinding(ListActionBar.ExpandCollapseCommandProperty, "OnExpandCollapseToggleCommand");
            listActionBar.ToggleExpandTapped += ListActionBar_ToggleExpandTapped;
            listActionBar.SetBinding(ListActionBar.FilterCommandProperty, "FilterWorkingTimesCommand");
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            listActionBar.SetBinding(ListActionBar.IsFilterActiveProperty, "IsListFiltered");
            listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, "SearchText", BindingMode.TwoWay);
            listActionBar.SetBinding(ListActionBar.SelectAllCommandProperty, "SelectAllItemsCommand");
            listActionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            listActionBar.SetBinding(ListActionBar.SelectionModeProperty, "SelectMode");
            listActionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            listActionBar.SetBinding(ListActionBar.SwitchGroupingCommandProperty, "SwitchGroupCommand");
            listActionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, "UnselectAllItemsCommand");
            listActionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;
            mainGrid.Children.Add(listActionBar);

            // WorkingTime List
            WorkingTimeListView = new SfListView()
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.DynamicHeight,
                AutomationId = "Auto_Viw_WorkingTimesList",
                GroupHeaderSize = 48,
                IsStickyHeader = Device.Idiom != TargetIdiom.Phone,
                Style = (Style)Application.Current.Resources["ListViewStyle"],
            };
            Grid.SetRow(WorkingTimeListView, 1);
            WorkingTimeListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            WorkingTimeListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            WorkingTimeListView.SetBinding(SfListView.SelectionChangedCommandProperty, "OnSelectionChangedCommand");
            WorkingTimeListView.SetBinding(SfListView.SelectionModeProperty, "SelectMode");

            EventToCommandBehavior itemTappedBehavior = new EventToCommandBehavior()
            {
                EventArgsConverter = (IValueConverter)Application.Current.Resources["SfItemTappedEventArgsConverter"],
                EventName = "ItemTapped",
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemTappedCommand");
            WorkingTimeListView.Behaviors.Add(itemTappedBehavior);

            WorkingTimeListView.HeaderTemplate = new DataTemplate(LoadHeaderTemplate);
            WorkingTimeListView.GroupHeaderTemplate = new DataTemplate(LoadGroupHeaderTemplate);
            WorkingTimeListView.ItemTemplate = new DataTemplate(LoadItemTemplate);
            mainGrid.Children.Add(WorkingTimeListView);

            // Footer
            Grid footerGrid = new Grid()
            {
                Style = (Style)Application.Current.Resources["FooterActionBarGridStyle"],
                RowDefinitions =
                {
                    new RowDefinition()
                    {
                        Height = GridLength.Auto
                    },
                    new RowDefinition()
                    {
                        Height = GridLength.Auto
                    },
                }
            };
            Grid.SetRow(footerGrid, 2);

            // First Row
            StackLayout addStackLayout = new StackLayout();
            Grid.SetRow(addStackLayout, 0);
            addStackLayout.SetBinding(VisualElement.IsVisibleProperty, "SelectMode",
                converter: (IValueConverter)Application.Current.Resources["SelectionModeToInvertedVisibilityConverter"]);
            addStackLayout.Style = (Style)Application.Current.Resources["FooterButtonStackLayoutStyle"];

            // Add Button
            FooterButton addButton = new FooterButton()
            {
                AutomationId = "Auto_Btn_WorkingTimeAdd",
                IconFontFamily = Application.Current.Resources["FontMaterial"] as string,
                IconFontImage = "\uE145",
            };
            addButton.SetBinding(SfButton.CommandProperty, "AddWorkingTimeCommand");
            addButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_AddWorkingTime"));
            addStackLayout.Children.Add(addButton);
            footerGrid.Children.Add(addStackLayout);

            // Second Row
            StackLayout selectionStackLayout = new StackLayout();
            Grid.SetRow(selectionStackLayout, 1);
            selectionStackLayout.SetBinding(VisualElement.IsVisibleProperty, "SelectMode",
                converter: (IValueConverter)Application.Current.Resources["SelectionModeToVisibleConverter"]);
            selectionStackLayout.Style = (Style)Application.Current.Resources["FooterButtonStackLayoutStyle"];

            // Copy Button
            FooterButton copyButton = new FooterButton()
            {
                AutomationId = "Auto_Btn_WorkingTimeCopy",
                IconFontFamily = Application.Current.Resources["FontMaterial"] as string,
                IconFontImage = "\uE14D",
            };
            copyButton.SetBinding(SfButton.CommandProperty, "CopyWorkingTimeCommand");
            copyButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Copy"));
            selectionStackLayout.Children.Add(copyButton);

            // Transfer Button
            FooterButton transferButton = new FooterButton()
            {
                AutomationId = "Auto_Btn_TransferWorkTime",
                IconFontFamily = Application.Current.Resources["FontMaterial"] as string,
                IconFontImage = "\uE14D",
            };
            transferButton.SetBinding(SfButton.CommandProperty, "TransferWorkingTimeCommand");
            transferButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_TransferWorkTime"));
            transferButton.SetBinding(VisualElement.IsVisibleProperty, "IsTransferTimesButtonVisible");
            selectionStackLayout.Children.Add(transferButton);

            // Delete Button
            FooterButton deleteButton = new FooterButton()
            {
                AutomationId = "Auto_Btn_ServiceCodeDelete",
                IconFontFamily = Application.Current.Resources["FontMaterial"] as string,
                IconFontImage = "\uE872",
            };
            deleteButton.SetBinding(SfButton.CommandProperty, "DeleteWorkingTimeCommand");
            deleteButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Delete"));
            selectionStackLayout.Children.Add(deleteButton);
            footerGrid.Children.Add(selectionStackLayout);

            mainGrid.Children.Add(footerGrid);
            rootGrid.Children.Add(mainGrid);

            // Busy indicator layer
            SfBusyIndicator busyIndicator = new SfBusyIndicator()
            {
                Style = (Style)Application.Current.Resources["MainBusyIndicatorStyle"]
            };
            rootGrid.Children.Add(busyIndicator);

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ThisContentView", this);
            nameScope.RegisterName("mainGrid", mainGrid);
            nameScope.RegisterName("WorkingTimeListView", WorkingTimeListView);

            Content = rootGrid;
        }

        /// <summary>
        /// Returns a binding to the localized text of the given key.
        /// </summary>
        /// <param name="key">Localization key.</param>
        /// <returns>Binding to the localized text.</returns>
        private static BindingBase Localize(string key)
        {
            // Calls the markup extension's ProvideValue outside XAML, with no service provider, so
            // the localized binding can be built in code for labels and the search placeholder.
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension() { Key = key }).ProvideValue(null);
        }

        #endregion

        #region === IDestructible Members ===
        /// <summary>
        /// Performs application-specific tasks to free resources.
        /// </summary>
        public void Destroy()
        {

        }
        #endregion
    }
}
