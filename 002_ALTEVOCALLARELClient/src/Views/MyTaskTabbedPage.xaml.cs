/*
 * Builds a tab view from tab settings and registers it as a Prism region, so the region manager
 * can place views into it. The constructor fills the tabs before registering the region. Each time
 * the page appears, the visible header count is capped at the number of tabs, and on UWP the page
 * is laid out twice.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using System.Collections.ObjectModel;
using System.Linq;
using ALTEVO.CALLAREL.Client.Navigation;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskTabbedPage : ContentPage
    {
        public MyTaskTabbedPage(Prism.Regions.IRegionManager regionManager, ITabSettings tabSettings)
        {
            InitializeComponent();

            if (Device.RuntimePlatform == "UWP")
            {
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            }

            List<TabViewItemLayout> tabItems = GetTabViewItemsLayouts(tabSettings);
            string regionName = GetRegionName();

            MyTaskTabView.TabViewItemsLayouts = new ObservableCollection<TabViewItemLayout>(tabItems);

            // The tab view is registered under the name in the returned RegionInfo, not under
            // regionName itself.
            RegionInfo regionInfo = tabSettings.InitRegion(regionName);
            Prism.Regions.Xaml.RegionManager.SetRegionName(MyTaskTabView, regionInfo.RegionName);
            Prism.Regions.Xaml.RegionManager.SetRegionManager(MyTaskTabView, regionManager);
        }

        /// <summary>
        /// Derived pages can override this to register a different region name.
        /// </summary>
        protected virtual string GetRegionName()
        {
            return RegionKeyNames.MyTaskTabbedPageRegion;
        }

        protected virtual List<TabViewItemLayout> GetTabViewItemsLayouts(ITabSettings tabSettings)
        {
            return tabSettings.GetTabViewItemLayouts(RegionKeyNames.MyTaskTabbedPageRegion).ToList();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (MyTaskTabView.VisibleHeaderCount != null)
            {
                var tabViewItemsLayoutsCount = MyTaskTabView.TabViewItemsLayouts.Count;
                // With 3 tabs and VisibleHeaderCount 5, the count drops to 3. A larger tab count
                // leaves it unchanged.
                if (tabViewItemsLayoutsCount < MyTaskTabView.VisibleHeaderCount)
                {
                    MyTaskTabView.VisibleHeaderCount = tabViewItemsLayoutsCount;
                }
            }

            // The content is laid out one unit wider right away, then the queued call lays it out
            // one unit narrower, so it goes through two layout passes.
            if (Device.RuntimePlatform == "UWP")
            {
                Device.BeginInvokeOnMainThread(() => {
                    Content.Layout(new Rectangle(0, 0, Content.Width - 1, Content.Height));
                });

                Content.Layout(new Rectangle(0, 0, Content.Width + 1, Content.Height));
            }
        }
    }
}
