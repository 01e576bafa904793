using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Behaviors;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class ActivityListPage : ContentPage, IDestructible
    {
        private Grid mainGrid;
        private SfListView ActivityListView;

        public ActivityListPage()
        {
            InitializeComponent();
#if MERGED_ALT_ActivityListPage_Layout
            // The page is registered for view model mapping only while data caching is enabled.
            if (!CoreMethods.DisableDataCaching)
                ViewModelIdMapper.AddMappaing(this);
#endif
        }

        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetBinding(TitleProperty, Localize("Hdr_Activities"));
            ViewModelLocator.SetAutowireViewModel(this, true);
            SetDynamicResource(BackgroundColorProperty, "AppBackgroundColor");

            var listActionBar = new ListActionBar();
            Grid.SetRow(listActionBar, 0);
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localize("Lbl_EnterSearchText"));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, new Binding("SearchText", BindingMode.TwoWay));
            listActionBar.SetBinding(ListActionBar.SelectAllCommandProperty, "SelectAllItemsCommand");
            listActionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            listActionBar.SetBinding(ListActionBar.SelectionModeProperty, "SelectMode");
            listActionBar.SetBinding(ListActionBar.SortCommandProperty, "SortCommand");
            listActionBar.SetBinding(ListActionBar.IsSortActiveProperty, "IsListSorted");
            listActionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, "UnselectAllItemsCommand");
            listActionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;

            ActivityListView = new SfListView
            {
                AutoFitMode = AutoFitMode.DynamicHeight,
                AutomationId = "Auto_Viw_ActivityList",
                FocusBorderColor = Color.Transparent,
                ItemSpacing = new Thickness(8d)
            };
            Grid.SetRow(ActivityListView, 1);
            ActivityListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            ActivityListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            ActivityListView.SetDynamicResource(SfListView.SelectionBackgroundColorProperty, "AppBackgroundColor");
            ActivityListView.SetBinding(SfListView.SelectionChangedCommandProperty, "OnSelectionChangedCommand");
            ActivityListView.SetBinding(SfListView.SelectionModeProperty, "SelectMode");

            var itemTappedBehavior = new EventToCommandBehavior
            {
                EventArgsConverter = FromResources<IValueConverter>("SfItemTappedEventArgsConverter"),
                EventName = "ItemTapped"
            };
            itemTappedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "ItemTappedCommand");
            ActivityListView.Behaviors.Add(itemTappedBehavior);
            ActivityListView.ItemTemplate = new DataTemplate(LoadActivityItemTemplate);

            var browseButtons = new StackLayout
            {
                Style = FromResources<Style>("FooterButtonStackLayoutStyle")
            };
            Grid.SetRow(browseButtons, 0);
            browseButtons.SetBinding(IsVisibleProperty, new Binding("SelectMode", converter: FromResources<IValueConverter>("SelectionModeToInvertedVisibilityConverter")));
            browseButtons.Children.Add(CreateFooterButton("Auto_Btn_ActivityAdd", "AddActivityCommand", "\uE145", "Btn_Add"));
            browseButtons.Children.Add(CreateFooterButton("Auto_Btn_ActivitySendAll", "SendActivitiesCommand", "\uE163", "Btn_SendAll"));

            var selectionButtons = new StackLayout
            {
                Style = FromResources<Style>("FooterButtonStackLayoutStyle")
            };
            Grid.SetRow(selectionButtons, 1);
            selectionButtons.SetBinding(IsVisibleProperty, new Binding("SelectMode", converter: FromResources<IValueConverter>("SelectionModeToVisibleConverter")));
            selectionButtons.Children.Add(CreateFooterButton("Auto_Btn_ActivityDelete", "DeleteActivityCommand", "\uE872", "Btn_Delete"));
            selectionButtons.Children.Add(CreateFooterButton("Auto_Btn_ActivitySendOne", "SendSelectedActivitiesCommand", "\uE163", "Btn_Send"));

            var footerGrid = new Grid
            {
                Style = FromResources<Style>("FooterActionBarGridStyle")
            };
            Grid.SetRow(footerGrid, 2);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.Children.Add(browseButtons);
            footerGrid.Children.Add(selectionButtons);

            mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(listActionBar);
            mainGrid.Children.Add(ActivityListView);
            mainGrid.Children.Add(footerGrid);

            var busyIndicator = new SfBusyIndicator
            {
                Style = FromResources<Style>("MainBusyIndicatorStyle")
            };

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.Children.Add(mainGrid);
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private static FooterButton CreateFooterButton(string automationId, string commandPath, string icon, string labelKey)
        {
            var button = new FooterButton
            {
                AutomationId = automationId,
                IconFontFamily = FromResources<OnPlatform<string>>("FontMaterial")
            };
            button.SetBinding(SfButton.CommandProperty, commandPath);
            button.SetValue(FooterButton.IconFontImageProperty, icon);
            button.SetBinding(FooterButton.IconLabelProperty, Localize(labelKey));
            return button;
        }

        private static BindingBase Localize(string key)
        {
            // No service provider is passed, so the extension must build its binding from Key
            // alone.
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }

        private static T FromResources<T>(string key)
        {
            // The key must exist in the application resources and hold a T, or the lookup or cast
            // throws.
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Selecting all items can move the list, so the item that was at the top is scrolled back
        /// to the start.
        /// </summary>
        private void AdjustListViewScrollPosition()
        {
#if MERGED_ALT_ActivityListPage_Layout
            try
            {
                // Exceptions thrown inside the queued action surface later on the main thread,
                // outside this try block.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // TopIndex must fall within DataSource.Count before it is used as a skip
                    // count; out-of-range values leave the scroll position untouched.
                    if (ActivityListView.TopIndex < 0 || ActivityListView.TopIndex >= ActivityListView.DataSource.Count)
                        return;

                    // Items are flattened across all groups and only CoordinateActivity entries
                    // are counted, so TopIndex is treated as an index into that flat sequence;
                    // FirstOrDefault yields null if fewer remain.
                    var item = ActivityListView.DataSource.Groups
                                                          .SelectMany(x => x.Items)
                                                          .OfType<CoordinateActivity>()
                                                          .Skip(ActivityListView.TopIndex)
                                                          .FirstOrDefault();
                    ActivityListView.ScrollTo(item, ScrollToPosition.Start);
                });
            }
            catch (Exception ex)
            {
                var info = "After swiping left:";
                if (ActivityListView.TopIndex >= 0 && ActivityListView.TopIndex < ActivityListView.DataSource.Count)
                {
                    var item = ActivityListView.DataSource.Groups
                                                                  .SelectMany(x => x.Items)
                                                                  .OfType<CoordinateActivity>()
                                                              .Skip(ActivityListView.TopIndex)
                                                              .FirstOrDefault();
                    // The log text names the top item when the index is in range, otherwise only
                    // the index.
                    info = $"After swiping left: Top index {ActivityListView.TopIndex}:{item?.ToText()}";
                }
                else
                {
                    info = $"After swiping left: Top index {ActivityListView.TopIndex}";
                }
                ExceptionService.Log(ex, true, null, info);
            }
#endif
        }

    }
}
