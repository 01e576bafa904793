/*
 * Builds the flyout menu in code: a gradient grid with a grouped menu list bound to the autowired
 * view model, and a footer for logout, sync status, progress and version.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Localization;
using Prism.Behaviors;
using Prism.Mvvm;
using Syncfusion.Data.Extensions;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Graphics;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MainPage : MasterDetailPage
    {
        private MasterDetailPage MainFlyout;
        private ContentPage MasterPage;
        private SfListView listView;

        /// <summary>
        /// The selector goes into masterResources before any lookup, so the group header template
        /// is found locally.
        /// </summary>
        private void InitializeComponent()
        {
            var masterPage = new ContentPage();
            var headerTemplateSelector = new SfListViewGroupHeaderTemplateSelector();
            var masterResources = new ResourceDictionary();

            MainFlyout = this;
            MasterPage = masterPage;

            masterPage.Resources = masterResources;
            masterResources.Add("HeaderTemplateSelector", headerTemplateSelector);

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);

            masterPage.Title = "☰";
            masterPage.SetDynamicResource(VisualElement.BackgroundColorProperty, "AppBarBackgroundColor");
            masterPage.Opacity = 1d;

            var rootGrid = new Grid
            {
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var gradientStart = new SfGradientStop { Offset = 0d };
            ((IDynamicResourceHandler)gradientStart).SetDynamicResource(SfGradientStop.ColorProperty, "MainMenuGradientdColorStart");
            var gradientEnd = new SfGradientStop { Offset = 1d };
            ((IDynamicResourceHandler)gradientEnd).SetDynamicResource(SfGradientStop.ColorProperty, "MainMenuGradientdColorEnd");

            var gradientBrush = new SfLinearGradientBrush();
            gradientBrush.GradientStops.Add(gradientStart);
            gradientBrush.GradientStops.Add(gradientEnd);

            var gradientView = new SfGradientView { BackgroundBrush = gradientBrush };
            Grid.SetRowSpan(gradientView, 3);
            rootGrid.Children.Add(gradientView);

            listView = new SfListView
            {
                AllowGroupExpandCollapse = true,
                AutoFitMode = AutoFitMode.Height,
                GroupHeaderSize = 0d
            };
            listView.GroupHeaderTemplate = (DataTemplate)GetStaticResource(masterResources, "HeaderTemplateSelector");
            listView.HeaderSize = (double)GetStaticResource(masterResources, "MainMenuHeaderHeight");
            listView.HorizontalOptions = LayoutOptions.FillAndExpand;
            listView.IsScrollBarVisible = false;
            listView.IsStickyFooter = true;
            listView.IsStickyHeader = false;
            listView.ItemSpacing = new Thickness(2d);
            listView.SetBinding(SfListView.ItemsSourceProperty, "MenuItemsList");
            listView.FocusBorderColor = Color.Transparent;
            listView.SelectionBackgroundColor = Color.Transparent;
            listView.VerticalOptions = LayoutOptions.FillAndExpand;

            var selectionBehavior = new EventToCommandBehavior();
            selectionBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "MenuItemTappedCommand");
            selectionBehavior.EventArgsConverter = (IValueConverter)GetStaticResource(masterResources, "SfItemSelectedEventArgsConverter");
            selectionBehavior.EventName = "SelectionChanged";
            listView.Behaviors.Add(selectionBehavior);

            var menuDataSource = new DataSource();
            menuDataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "Group" });
            menuDataSource.GroupDescriptors.Add(new GroupDescriptor { PropertyName = "SubGroup" });
            listView.SetValue(SfListView.DataSourceProperty, menuDataSource);

            listView.HeaderTemplate = CreateMenuHeaderTemplate();
            listView.ItemTemplate = CreateMainMenuItemTemplate();
            rootGrid.Children.Add(listView);

            var divider = new BoxView();
            Grid.SetRow(divider, 1);
            divider.Style = (Style)GetStaticResource(masterResources, "MainMenulDividerStyle");
            rootGrid.Children.Add(divider);

            var footerGrid = new Grid
            {
                ColumnSpacing = 0d,
                Margin = new Thickness(16d, 0d, 10d, 8d),
                RowSpacing = 4d,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(footerGrid, 2);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var scopeInfoLabel = new Label
            {
                FontSize = 11d,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(scopeInfoLabel, 2);
            Grid.SetColumn(scopeInfoLabel, 0);
            Grid.SetColumnSpan(scopeInfoLabel, 2);
            scopeInfoLabel.Style = (Style)GetStaticResource(masterResources, "MenuFooterItemLabelStyle");
            scopeInfoLabel.SetBinding(Label.TextProperty, "ClientScopeInfo");
            footerGrid.Children.Add(scopeInfoLabel);

            var versionLabel = new Label { FontSize = 11d };
            Grid.SetRow(versionLabel, 1);
            Grid.SetColumn(versionLabel, 0);
            versionLabel.Style = (Style)GetStaticResource(masterResources, "MenuFooterItemLabelStyle");
            versionLabel.SetBinding(Label.TextProperty, "VersionInfo");
            footerGrid.Children.Add(versionLabel);

            var syncProgressLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            Grid.SetRow(syncProgressLayout, 1);
            Grid.SetColumn(syncProgressLayout, 1);
            syncProgressLayout.SetBinding(VisualElement.IsVisibleProperty, "IsSyncProgressVisible");

            var stageProgressBar = new SfLinearProgressBar
            {
                Margin = new Thickness(10d, 0d),
                AnimationDuration = 100,
                TrackHeight = 5d,
                VerticalOptions = LayoutOptions.Center
            };
            stageProgressBar.SetBinding(ProgressBarBase.MaximumProperty, "SyncProgressStageMaximum");
            stageProgressBar.SetBinding(ProgressBarBase.MinimumProperty, "SyncProgressStageMinimum");
            stageProgressBar.SetBinding(ProgressBarBase.ProgressProperty, "SyncProgressStage");
            syncProgressLayout.Children.Add(stageProgressBar);

            var totalProgressBar = new SfLinearProgressBar
            {
                Margin = new Thickness(10d, 0d),
                AnimationDuration = 10,
                TrackHeight = 5d,
                VerticalOptions = LayoutOptions.Center
            };
            totalProgressBar.SetBinding(ProgressBarBase.MaximumProperty, "SyncProgressMaximum");
            totalProgressBar.SetBinding(ProgressBarBase.MinimumProperty, "SyncProgressMinimum");
            totalProgressBar.SetBinding(ProgressBarBase.ProgressProperty, "SyncProgress");
            syncProgressLayout.Children.Add(totalProgressBar);
            footerGrid.Children.Add(syncProgressLayout);

            var logoutLayout = new StackLayout
            {
                Padding = new Thickness(0d, 6d, 10d, 6d),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(logoutLayout, 0);
            Grid.SetColumn(logoutLayout, 0);
            var logoutTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            logoutTap.SetBinding(TapGestureRecognizer.CommandProperty, "LogoutCommand");
            logoutLayout.GestureRecognizers.Add(logoutTap);

            var logoutIcon = new Label
            {
                FontFamily = (OnPlatform<string>)GetStaticResource(masterResources, "FontMaterial"),
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.Start,
                Text = "\uE8AC",
                VerticalOptions = LayoutOptions.Center
            };
            logoutIcon.SetDynamicResource(Label.TextColorProperty, "MainMenuTextColor");
            logoutLayout.Children.Add(logoutIcon);

            var logoutLabel = new Label { AutomationId = "Auto_Lbl_MainPageLogout" };
            logoutLabel.Style = (Style)GetStaticResource(masterResources, "MenuFooterItemLabelStyle");
            logoutLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Mnu_Logout" }).ProvideValue(null));
            logoutLayout.Children.Add(logoutLabel);
            footerGrid.Children.Add(logoutLayout);

            var syncGrid = new Grid
            {
                ColumnSpacing = 6d,
                Padding = new Thickness(10d, 6d, 10d, 6d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(syncGrid, 0);
            Grid.SetColumn(syncGrid, 1);
            syncGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
            syncGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            syncGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            syncGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            syncGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            syncGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var syncTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            syncTap.SetBinding(TapGestureRecognizer.CommandProperty, "SyncCommand");
            syncGrid.GestureRecognizers.Add(syncTap);

            var syncBusyIndicator = new Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator { HeightRequest = 24d };
            Grid.SetRow(syncBusyIndicator, 0);
            Grid.SetRowSpan(syncBusyIndicator, 2);
            Grid.SetColumn(syncBusyIndicator, 0);
            syncBusyIndicator.SetBinding(Syncfusion.SfBusyIndicator.XForms.SfBusyIndicator.IsBusyProperty, "IsSynchronizing");
            syncBusyIndicator.SetBinding(VisualElement.IsEnabledProperty, "IsSynchronizing");
            syncBusyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSynchronizing");
            syncBusyIndicator.Style = (Style)GetStaticResource(masterResources, "MainSyncBusyIndicatorStyle");
            syncBusyIndicator.WidthRequest = 24d;
            syncGrid.Children.Add(syncBusyIndicator);

            var syncIcon = new Label
            {
                FontFamily = (OnPlatform<string>)GetStaticResource(masterResources, "FontMaterial"),
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(syncIcon, 0);
            Grid.SetRowSpan(syncIcon, 2);
            Grid.SetColumn(syncIcon, 0);
            syncIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSynchronizing", converter: (IValueConverter)GetStaticResource(masterResources, "InverseBoolConverter")));
            syncIcon.Text = "\uE627";
            syncIcon.SetDynamicResource(Label.TextColorProperty, "MainMenuTextColor");
            syncIcon.VerticalOptions = LayoutOptions.Center;
            syncGrid.Children.Add(syncIcon);

            var syncLabel = new Label();
            Grid.SetRow(syncLabel, 0);
            Grid.SetColumn(syncLabel, 1);
            syncLabel.Style = (Style)GetStaticResource(masterResources, "MenuFooterItemLabelStyle");
            syncLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<BindingBase>)new LocalizeExtension { Key = "Btn_SynchronizeFull" }).ProvideValue(null));
            syncGrid.Children.Add(syncLabel);

            var syncInfoLabel = new Label();
            Grid.SetRow(syncInfoLabel, 1);
            Grid.SetColumn(syncInfoLabel, 1);
            syncInfoLabel.Style = (Style)GetStaticResource(masterResources, "MenuFooterSubItemLabelStyle");
            syncInfoLabel.SetBinding(Label.TextProperty, "SyncInfo");
            syncGrid.Children.Add(syncInfoLabel);

            var syncFailedIcon = new Label
            {
                FontFamily = (OnPlatform<string>)GetStaticResource(masterResources, "FontMaterial"),
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(syncFailedIcon, 0);
            Grid.SetRowSpan(syncFailedIcon, 2);
            Grid.SetColumn(syncFailedIcon, 2);
            syncFailedIcon.SetBinding(VisualElement.IsVisibleProperty, "IsLastSyncFailed");
            syncFailedIcon.Text = "\uE002";
            syncFailedIcon.SetDynamicResource(Label.TextColorProperty, "SyncFailedWarningColor");
            syncFailedIcon.VerticalOptions = LayoutOptions.Center;
            syncGrid.Children.Add(syncFailedIcon);
            footerGrid.Children.Add(syncGrid);

            var versionWarningLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(versionWarningLayout, 3);
            Grid.SetColumn(versionWarningLayout, 0);
            var versionInfoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            versionInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, "OpenVersionInfoCommand");
            versionWarningLayout.GestureRecognizers.Add(versionInfoTap);

            var versionWarningIcon = new Label
            {
                FontFamily = (OnPlatform<string>)GetStaticResource(masterResources, "FontMaterial"),
                FontSize = 18d,
                HorizontalOptions = LayoutOptions.Start
            };
            versionWarningIcon.SetBinding(VisualElement.IsVisibleProperty, "IsVersionMismatch");
            versionWarningIcon.Text = "\uE002";
            versionWarningIcon.SetDynamicResource(Label.TextColorProperty, "SyncFailedWarningColor");
            versionWarningIcon.VerticalOptions = LayoutOptions.Center;
            versionWarningLayout.Children.Add(versionWarningIcon);
            footerGrid.Children.Add(versionWarningLayout);

            rootGrid.Children.Add(footerGrid);

            masterPage.Content = rootGrid;
            Master = masterPage;
        }

        private static object GetStaticResource(ResourceDictionary resources, string key)
        {
            // Local keys win, then application resources are tried; a key found in neither throws.
            if (resources != null && resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
