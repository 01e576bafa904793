using System;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Mvvm;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class TransferWorkingTimePage : ContentPage, IDestructible
    {
        private Grid mainGrid;
        private SfListView TaskListView;

        private void InitializeComponent()
        {
            SetBinding(TitleProperty, Localized("Hdr_CopyWorkingTime"));
            On<iOS>().SetUseSafeArea(true);
            ViewModelLocator.SetAutowireViewModel(this, true);

            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.SetDynamicResource(BackgroundColorProperty, "AppBackgroundColor");

            mainGrid = new Grid
            {
                StyleId = "mainGrid",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var listActionBar = new ListActionBar();
            Grid.SetRow(listActionBar, 1);
            listActionBar.SetBinding(IsVisibleProperty, "IsAssistantListVisible");
            listActionBar.SetBinding(ListActionBar.InfoTextProperty, "ListInfo");
            listActionBar.SetBinding(ListActionBar.SearchCommandProperty, "SearchCommand");
            listActionBar.SetBinding(ListActionBar.SearchPlaceholderProperty, Localized("Lbl_EnterSearchText"));
            listActionBar.SetBinding(ListActionBar.SearchTextProperty, "SearchText", BindingMode.TwoWay);
            listActionBar.SetBinding(ListActionBar.SelectAllCommandProperty, "SelectAllItemsCommand");
            listActionBar.SelectAllTapped += ListActionBar_SelectAllTapped;
            listActionBar.SetBinding(ListActionBar.SelectionModeProperty, "SelectMode");
            listActionBar.SetBinding(ListActionBar.UnselectAllCommandProperty, "UnselectAllItemsCommand");
            listActionBar.UnselectAllTapped += ListActionBar_UnselectAllTapped;
            mainGrid.Children.Add(listActionBar);

            TaskListView = new SfListView
            {
                StyleId = "TaskListView",
                AutoFitMode = AutoFitMode.DynamicHeight,
                ItemSpacing = new Thickness(16d, 8d, 16d, 8d)
            };
            TaskListView.SetBinding(IsVisibleProperty, "IsAssistantListVisible");
            Grid.SetRow(TaskListView, 2);
            TaskListView.SetBinding(SfListView.DataSourceProperty, "ItemsDs");
            TaskListView.SetBinding(SfListView.ItemsSourceProperty, "Items");
            TaskListView.SetBinding(SfListView.SelectionChangedCommandProperty, "OnSelectionChangedCommand");
            TaskListView.SetBinding(SfListView.SelectionModeProperty, "SelectMode");
            TaskListView.Style = GetStyle("ListViewStyle");
            TaskListView.ItemTemplate = CreateTaskItemTemplate();
            mainGrid.Children.Add(TaskListView);

            var buttonPanel = new StackLayout
            {
                Margin = new Thickness(20d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 16d,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(buttonPanel, 3);
            buttonPanel.SetBinding(IsVisibleProperty, "Item.IsEditable");

            var cancelButton = new CustomSfButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cancelButton.SetBinding(SfButton.CommandProperty, "NavigateBackCommand");
            cancelButton.Style = GetStyle("OutlinedButtonStyle");
            cancelButton.SetBinding(SfButton.TextProperty, Localized("Btn_Cancel"));
            buttonPanel.Children.Add(cancelButton);

            var copyButton = new CustomSfButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            copyButton.SetBinding(SfButton.CommandProperty, "OkCommand");
            copyButton.Style = GetStyle("ContainedButtonStyle");
            copyButton.SetBinding(SfButton.TextProperty, Localized("Btn_Copy_UpperCase"));
            buttonPanel.Children.Add(copyButton);

            mainGrid.Children.Add(buttonPanel);
            rootGrid.Children.Add(mainGrid);

            var busyIndicator = new SfBusyIndicator
            {
                Style = GetStyle("MainBusyIndicatorStyle")
            };
            rootGrid.Children.Add(busyIndicator);

            Content = rootGrid;
        }

        private static BindingBase Localized(string key)
        {
            // ProvideValue gets null because LocalizeExtension is used here outside XAML, where no
            // service provider exists.
            return ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = key }).ProvideValue(null);
        }

        private static Style GetStyle(string key)
        {
            // Throws if the key is absent from application resources.
            return (Style)Xamarin.Forms.Application.Current.Resources[key];
        }

#if MERGED_ALT_TransferWorkingTimePage_Layout
        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
            TaskListView.SelectAll();
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
            TaskListView.DeselectAll();
        }
#endif
    }
}
