using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    public partial class MainPage : MasterDetailPage
    {
#if MERGED_ALT_MainPage_MenuItemTemplate
        public MainPage()
        {
            InitializeComponent();
            //时间偏差修正提示
            if(BaseViewModel.Current.ServerTimeDeviation.Ticks > 0)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    string startBasicPath = Settings.Current.LastLocation;
                    // Yields once so the rest of this block runs after the current main-thread
                    // work.
                    await Task.Delay(0);
                    // Waits, polling once a second, while LastLocation still matches its value at
                    // startup (case-insensitive), so the warning only appears after it changes.
                    while (startBasicPath.ToLower() != Settings.Current.LastLocation.ToLower())
                    {
                        await Task.Delay(1000);
                    }
                    // Deviations over 60000 ms are shown in minutes with one decimal, e.g. 90 s
                    // gives "1.5"; anything up to a minute is shown in seconds, e.g. 4500 ms gives
                    // "4.5".
                    if(BaseViewModel.Current.ServerTimeDeviation.TotalMilliseconds > 60000)
                    {
                        string tx = (BaseViewModel.Current.ServerTimeDeviation.TotalSeconds/60).ToString("f1");
                        await BaseViewModel.Current.PopupAlert("MSG_TimeWarning".Localize("", tx + "分钟"), false);
                    }
                    else
                    {
                        string tx = (BaseViewModel.Current.ServerTimeDeviation.TotalMilliseconds/1000).ToString("f1");
                        await BaseViewModel.Current.PopupAlert("MSG_TimeWarning".Localize("", tx + "秒"), false);
                    }
                });
            }
        }
#endif

        private DataTemplate CreateMainMenuItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 48,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0
                };
                // Each row's AutomationId is derived from the item's Id, e.g. Id 7 gives
                // "Auto_Itm_MainMenuItem_7".
                grid.SetBinding(Element.AutomationIdProperty, new Binding("Id", stringFormat: "Auto_Itm_MainMenuItem_{0}"));
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The fixed 16-unit column leaves a right margin after the title.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });

                var iconLabel = new Label();
                Grid.SetColumn(iconLabel, 0);
                iconLabel.SetBinding(Label.FontFamilyProperty, "IconFontFamily");
                iconLabel.SetDynamicResource(VisualElement.StyleProperty, "MenuItemFontIconLabelStyle");
                iconLabel.SetBinding(Label.TextProperty, "IconFont");
                iconLabel.Triggers.Add(CreateAppExpiredTrigger());
                grid.Children.Add(iconLabel);

                var titleLabel = new Label();
                Grid.SetColumn(titleLabel, 1);
                titleLabel.SetDynamicResource(VisualElement.StyleProperty, "MenuItemLabelStyle");
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.Triggers.Add(CreateAppExpiredTrigger());
                grid.Children.Add(titleLabel);

                return new ViewCell { View = grid };
            });
        }

        private DataTrigger CreateAppExpiredTrigger()
        {
            // The binding reads IsAppExpired from the flyout's BindingContext rather than the menu
            // item's, so every entry dims together.
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("BindingContext.IsAppExpired", source: MainFlyout),
                Value = "true"
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.4 });
            return trigger;
        }
    }
}
