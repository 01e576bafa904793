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
    public partial class WorkingTimeListContentView : ContentView, Prism.Navigation.IDestructible
    {
        /// <summary>
        /// Holds this instance under the name ThisContentView, which is also registered in the name
        /// scope.
        /// </summary>
        private WorkingTimeListContentView ThisContentView;
        private Grid mainGrid;
        private SfListView WorkingTimeListView;

#if MERGED_ALT_WorkingTimeListContentView_Layout
        public WorkingTimeListContentView()
        {
            InitializeComponent();
            // Runs after InitializeComponent, because the handlers it wires up need the action bar
            // and list view to exist already.
            SubcribeEvents();
        }
#endif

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

            WorkingTimeListView.HeaderTemplate = new DataTemplate(CreateTimeZoneSelector);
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
                IconFontFamily = (OnPlatform<string>)Application.Current.Resources["FontMaterial"],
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
                IconFontFamily = (OnPlatform<string>)Application.Current.Resources["FontMaterial"],
                IconFontImage = "\uE14D",
            };
            copyButton.SetBinding(SfButton.CommandProperty, "CopyWorkingTimeCommand");
            copyButton.SetBinding(FooterButton.IconLabelProperty, Localize("Btn_Copy"));
            selectionStackLayout.Children.Add(copyButton);

            // Transfer Button
            FooterButton transferButton = new FooterButton()
            {
                AutomationId = "Auto_Btn_TransferWorkTime",
                IconFontFamily = (OnPlatform<string>)Application.Current.Resources["FontMaterial"],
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
                IconFontFamily = (OnPlatform<string>)Application.Current.Resources["FontMaterial"],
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

        /// <summary>
        /// One working time per row: status icon, name, period and time worked, kind of work.
        /// </summary>
        private object LoadItemTemplate()
        {
            var statusLabel = new Label { Style = (Style)Application.Current.Resources["IconFontLabelStyle"], VerticalOptions = LayoutOptions.Center };
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status", converter: (IValueConverter)Application.Current.Resources["WorkingTimeStatusToIconFontConverter"]));
            statusLabel.SetBinding(Label.TextColorProperty, new Binding("Status", converter: (IValueConverter)Application.Current.Resources["WorkingTimeStatusToColorConverter"]));
            statusLabel.SetBinding(AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_WorkingTimeStatus_{0}"));
            // Tapping the status icon starts a scheduled time or ends a started one.
            var nextStateTap = new TapGestureRecognizer();
            nextStateTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.MoveToNextStateCommand", source: ThisContentView));
            nextStateTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            statusLabel.GestureRecognizers.Add(nextStateTap);
            Grid.SetRowSpan(statusLabel, 2);

            var nameLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
            nameLabel.SetBinding(Label.TextProperty, "Name");
            nameLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            Grid.SetColumn(nameLabel, 1);

            var timeWorkedLabel = new Label { HorizontalOptions = LayoutOptions.End };
            timeWorkedLabel.SetBinding(Label.TextProperty, new Binding("TimeWorked", converter: (IValueConverter)Application.Current.Resources["TimeSpanToCompactStringFormatConverter"]));
            timeWorkedLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            Grid.SetColumn(timeWorkedLabel, 2);

            // With time zone support the times are shown in the zone chosen above the list.
            bool inTimezone = (ThisContentView.BindingContext as ViewModels.WorkingTimeListViewModel)?.IsTimezoneSupportEnabled == true;
            var periodLabel = new Label();
            periodLabel.SetBinding(Label.TextProperty, new MultiBinding
            {
                Bindings = { new Binding(inTimezone ? "StartInTimezone" : "DisplayStart"), new Binding(inTimezone ? "EndInTimezone" : "DisplayEnd") },
                StringFormat = "{0:t} - {1:t}"
            });
            periodLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            Grid.SetRow(periodLabel, 1);
            Grid.SetColumn(periodLabel, 1);

            var kindOfWorkLabel = new Label { HorizontalOptions = LayoutOptions.End };
            kindOfWorkLabel.SetBinding(Label.TextProperty, new Binding("KindOfWork", converter: (IValueConverter)Application.Current.Resources["EnumToTranslatedDescriptionConverter"]));
            kindOfWorkLabel.SetDynamicResource(Label.TextColorProperty, "SecondaryTextColor");
            Grid.SetRow(kindOfWorkLabel, 1);
            Grid.SetColumn(kindOfWorkLabel, 2);

            var divider = new BoxView { Style = (Style)Application.Current.Resources["HorizontalDividerStyle"] };
            Grid.SetRow(divider, 2);
            Grid.SetColumnSpan(divider, 3);

            return new Grid
            {
                Padding = new Thickness(16, 4, 16, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 1 }
                },
                Children = { statusLabel, nameLabel, timeWorkedLabel, periodLabel, kindOfWorkLabel, divider }
            };
        }
    }
}
