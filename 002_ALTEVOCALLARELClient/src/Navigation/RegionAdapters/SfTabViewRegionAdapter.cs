/*
 * Connects a Prism region to a Syncfusion-based CustomTabView. The region's view collection is
 * watched, and each view added becomes a tab whose title and icon come from the control's layout
 * list. Removed views take their tabs away again. Tabs mirrors the control's items so that views
 * can be checked by type. The region is resolved from the container as a SingleActiveRegion, and a
 * behavior holding that region is attached to the control.
 */
using ALTEVO.CALLAREL.Client.Behaviors;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Views;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Regions;
using Prism.Regions.Behaviors;
using Prism.Regions.Adapters;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Navigation.RegionAdapters
{
    public class SfTabViewRegionAdapter : RegionAdapterBase<CustomTabView>
    {
        public ObservableCollection<SfTabItem> Tabs { get; private set; }
        private IContainerProvider _container { get; }
        public SfTabViewRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory, IContainerProvider container) :
        base(regionBehaviorFactory)
        {
            _container = container;
        }
        protected override void Adapt(IRegion region, CustomTabView regionTarget)
        {
            // Tabs is recreated at the start of every Adapt call, even before the arguments are
            // checked.
            Tabs = new ObservableCollection<SfTabItem>();

            if (region == null)
            {
                throw new System.ArgumentNullException(nameof(region));
            }

            if (regionTarget == null)
            {
                throw new System.ArgumentNullException(nameof(regionTarget));
            }

            region.Views.CollectionChanged += (sender, args) =>
            {
                // Only Add and Remove changes are handled; replace, move and reset actions change
                // no tabs.
                if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    foreach (var item in args.NewItems)
                    {
                        _AddViewToRegion(item, regionTarget);
                    }
                }
                else if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                {
                    foreach (var item in args.OldItems)
                    {
                        _RemoveViewFromRegion(item, regionTarget);
                    }
                }
            };

            SfTabViewRegionBehavior behavior = new SfTabViewRegionBehavior(region);
            regionTarget.Behaviors.Add(behavior);
        }

        protected override IRegion CreateRegion()
        {
            // Prism's SingleActiveRegion lets only one view be active at a time, which matches one
            // selected tab.
            return _container.Resolve<SingleActiveRegion>();
        }

        private void _RemoveViewFromRegion(object view, CustomTabView regionTarget)
        {
            // The control's tab is found by reference to the view itself. Tabs is then searched by
            // view type, which works because adding allows at most one tab per view type.
            var tabItemToRemove = regionTarget.Items.FirstOrDefault(t => t.Content == (View)view);
            if (tabItemToRemove != null)
            {
                regionTarget.Items.Remove(tabItemToRemove);
                var tabForRemove = Tabs.FirstOrDefault(t => t.Content.GetType() == view.GetType());
                if (tabForRemove != null)
                {
                    Tabs.Remove(tabForRemove);
                }
            }
        }

        private void _AddViewToRegion(object view, CustomTabView regionTarget)
        {
            // Only ContentView instances become tabs, and a second view of a type that already has
            // a tab is ignored.
            if (view is ContentView && !Tabs.Any(t => t.Content.GetType() == view.GetType()))
            {
                // A region with views but no layout list is treated as a setup error, and the
                // message names the binding context's type.
                if (regionTarget.TabViewItemsLayouts is null ||
                !regionTarget.TabViewItemsLayouts.Any())
                {
                    Type bindingContextType = regionTarget.BindingContext.GetType();

                    throw new System.ArgumentNullException(
                        $"Tab items layouts should be specified for {bindingContextType.Name}"
                        );
                }

                var tabItemLayout = regionTarget.TabViewItemsLayouts.FirstOrDefault(x => x.TabViewItemType == view.GetType());

                // A view type with no matching layout is skipped silently and gets no tab.
                if (tabItemLayout != null)
                {
                    // The automation id is "Tab_" plus the view's type name, for example
                    // "Tab_DetailsView".
                    var tabItem = new SfTabItem()
                    {
                        Title = tabItemLayout.TabItemTitle,
                        IconFont = tabItemLayout.TabItemIcon,
                        FontIconFontFamily = tabItemLayout.TabItemIconFont,
                        Content = (ContentView)view,
                        AutomationId = "Tab_" + view.GetType().Name
                    };

                    Tabs.Add(tabItem);
                    regionTarget.Items.Add(tabItem);
                }
            }
        }

    }
}
