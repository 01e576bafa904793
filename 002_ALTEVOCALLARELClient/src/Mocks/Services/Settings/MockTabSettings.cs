/*
 * Supplies an in-memory tab configuration for two tabbed pages and tracks the Prism regions that
 * host their tab views. InitAsync builds a fixed list of TabbedPageSetting entries and derives
 * from it a cached list of visible TabViewItemLayout entries; the query methods read these two
 * lists, and UpdateTabItemsInfo edits the settings and rebuilds the cache. Region handling follows
 * a sequence: InitRegion records a numbered RegionInfo for a mapped key, GetInitializedRegionInfo
 * hands back the oldest one whose views are not yet registered, RegisterViewsToRegion adds the tab
 * views to the Prism region and flags it, and DestroyRegion drops it. Nothing is persisted, so
 * ResetAsync restores the defaults.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Services.Settings;
using ALTEVO.CALLAREL.Client.Styles;
using ALTEVO.CALLAREL.Client.Views;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace ALTEVO.CALLAREL.Client.Mocks.Services.Settings
{
    public class MockTabSettings : BaseSettings, ITabSettings
    {
        #region Fields
        /// <summary>
        /// Font family resources read once in the constructor; afterwards only their per-platform
        /// values, split into the six string fields below, are used.
        /// </summary>
        private OnPlatform<string> _fontMaterialFamily;
        private OnPlatform<string> _fontAwesomeFamily;
        /// <summary>
        /// Per-platform font family names, each null when the resource has no entry for that
        /// platform; the default tab settings copy them as icon font families.
        /// </summary>
        private string _materialFontIos;
        private string _materialFontAndroid;
        private string _materialFontUwp;
        private string _awesomeFontIos;
        private string _awesomeFontAndroid;
        private string _awesomeFontUwp;
        /// <summary>
        /// Region instances handed out by InitRegion and not yet destroyed; the list is created on
        /// the first InitRegion call.
        /// </summary>
        private List<RegionInfo> _currentRegions;
        /// <summary>
        /// Working copy of the tab configuration, built by InitAsync and edited in place by
        /// UpdateTabItemsInfo.
        /// </summary>
        private List<TabbedPageSetting> _tabbedPagesSettings;
        /// <summary>
        /// Cache of the visible tabs derived from _tabbedPagesSettings; it has to be rebuilt
        /// whenever the settings change, as UpdateTabItemsInfo does.
        /// </summary>
        private List<TabViewItemLayout> _tabItemsLayouts;
        #endregion Fields


        #region Properties
        private ILocalizer Localizer { get; }
        #endregion Properties

        #region Private constants
        /// <summary>
        /// Maps each supported region key to the tabbed page type whose tabs it hosts; the region
        /// and layout methods accept only these two keys.
        /// </summary>
        private readonly Dictionary<string, Type> _RegionMapping = new Dictionary<string, Type>
        {
            { RegionKeyNames.MyTaskTabbedPageRegion, typeof(MyTaskTabbedPage) },
            { RegionKeyNames.AssistantTaskTabbedPageRegion, typeof(AssistantTaskTabbedPage) }
        };
        #endregion Private constants

        #region Constructor
        public MockTabSettings(ILocalizer localizer, IEventAggregator eventAggregator, Lazy<IAppSettingsProvider> appSettingsProvider) : base(eventAggregator, appSettingsProvider)
        {
            Localizer = Ensure.NotNull(localizer);
            // Each platform entry is matched on the first platform name it lists, and a missing
            // entry leaves the field null through the conditional access.
            _fontMaterialFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontMaterial");
            _fontAwesomeFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontAwesome");

            _materialFontUwp = (string)_fontMaterialFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "UWP")?.Value as string;
            _materialFontIos = (string)_fontMaterialFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "iOS")?.Value as string;
            _materialFontAndroid = (string)_fontMaterialFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "Android")?.Value as string;

            _awesomeFontIos = (string)_fontAwesomeFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "iOS")?.Value as string;
            _awesomeFontAndroid = (string)_fontAwesomeFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "Android")?.Value as string;
            _awesomeFontUwp = (string)_fontAwesomeFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "UWP")?.Value as string;
        }
        #endregion Constructor

        #region Implementation of ISettings
        /// <summary>
        /// Has to run before any tab query, since both lists stay null until then. It rebuilds the
        /// defaults from scratch, discarding any changes made through UpdateTabItemsInfo.
        /// </summary>
        public override Task InitAsync()
        {
            _tabbedPagesSettings = _GetDefaultTabbedPageSettings();
            _tabItemsLayouts = _GetTabViewItemLayouts(_tabbedPagesSettings);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Delegates to InitAsync, so a reset brings back the hard-coded tab setup.
        /// </summary>
        public override async Task ResetAsync()
        {
            await InitAsync();
        }

        /// <summary>
        /// Returns every configured tab, visible or not, as newly built info objects; editing them
        /// leaves the stored settings alone until they are passed to UpdateTabItemsInfo.
        /// </summary>
        public Task<List<ITabItemInfo>> GetTabItemsInfo()
        {
            var result = _GetTabInfos(_tabbedPagesSettings);

            return Task.FromResult(result);
        }


        /// <summary>
        /// Filters the full list by page type and keeps the title-then-order sorting of the
        /// unfiltered list.
        /// </summary>
        public async Task<List<ITabItemInfo>> GetTabItemsInfo(Type tabbedPage)
        {
            return (await GetTabItemsInfo()).Where(t => t.TabbedPage == tabbedPage).ToList();
        }

        /// <summary>
        /// Returns the visible tabs of the page mapped to the key in ascending TabOrder, and null
        /// rather than an empty list for an unknown key. With the defaults, MyTaskTabbedPageRegion
        /// yields nine layouts ordered 0 to 8.
        /// </summary>
        public List<TabViewItemLayout> GetTabViewItemLayouts(string regionKey)
        {
            if (_RegionMapping.TryGetValue(regionKey, out Type tabbedPageType))
            {
                return _tabItemsLayouts
                    .Where(t => t.TabbedPageType == tabbedPageType)
                    .OrderBy(x => x.TabOrder).ToList();
            }

            return null;
        }
        /// <summary>
        /// Picks the visible tab with the lowest TabOrder and builds a relative Uri from the short
        /// type name of its view; with the defaults both pages give WorkingTimeListContentView.
        /// Returns null for an unknown key or for a page with no visible tab.
        /// </summary>
        public Uri GetDefaultNavigationUri(string regionKeyName)
        {
            if (_RegionMapping.TryGetValue(regionKeyName, out Type tabbedPageType))
            {
                var tabInfo = _tabItemsLayouts
                    .Where(t => t.TabbedPageType == tabbedPageType)
                    .OrderBy(x => x.TabOrder).FirstOrDefault();

                if (tabInfo != null)
                {
                    return new Uri(tabInfo.TabViewItemType.Name, UriKind.RelativeOrAbsolute);
                }
            }

            return null;
        }

        /// <summary>
        /// Converts the settings into localized tab infos, with a missing resource code becoming
        /// the literal "N/A". The result is sorted by localized page title and then by TabOrder, so
        /// the order of the pages depends on the current translations.
        /// </summary>
        private List<ITabItemInfo> _GetTabInfos(ICollection<TabbedPageSetting> tabbedPageSettings)
        {
            var tabInfos = new List<ITabItemInfo>();

            if (tabbedPageSettings != null && tabbedPageSettings.Any())
            {
                foreach (var tabSetting in tabbedPageSettings)
                {
                    var info = new TabItemInfo
                    {
                        TabbedPage = Type.GetType(tabSetting.TabbedPage),
                        TabbedPageTitle = tabSetting.TabbedPageTitleResxCode.IsNullOrEmpty() ? "N/A" : Localizer.GetText(tabSetting.TabbedPageTitleResxCode),
                        TabView = Type.GetType(tabSetting.TabView),
                        TabTitle = tabSetting.TabTitleResxCode.IsNullOrEmpty() ? "N/A" : Localizer.GetText(tabSetting.TabTitleResxCode),
                        IsVisible = tabSetting.IsVisible,
                        IsVisibilityChangeable = tabSetting.IsVisibilityChangeable,
                        IsOrderChangeable = tabSetting.IsOrderChangeable,
                        TabOrder = tabSetting.TabOrder,
                        IconFont = tabSetting.IconFont
                    };

                    // Only the font family for the running platform is copied; on any other
                    // platform IconFontFamily stays unset.
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS:
                            info.IconFontFamily = tabSetting.IconFontFamilyIos;
                            break;
                        case Device.Android:
                            info.IconFontFamily = tabSetting.IconFontFamilyAndroid;
                            break;
                        case Device.UWP:
                            info.IconFontFamily = tabSetting.IconFontFamilyUwp;
                            break;
                    }

                    info.RelatedToFeatures = _GetFeatureList(tabSetting.RelatedToFeatures);

                    tabInfos.Add(info);
                }
            }

            return tabInfos
                .OrderBy(x => x.TabbedPageTitle)
                .ThenBy(x => x.TabOrder).ToList();
        }

        /// <summary>
        /// Parses a comma-separated list of feature ids and keeps those found in AllFeatures, in
        /// input order. Ids are compared exactly as split, without trimming, and unknown ids are
        /// dropped. Null or empty input yields an empty list.
        /// </summary>
        private static List<Feature> _GetFeatureList(string featureStrings)
        {
            var features = new List<Feature>();

            if (featureStrings.IsNullOrEmpty())
            {
                return features;
            }

            foreach (var featureId in featureStrings.Split(',').ToList())
            {
                var feature = Interfaces.Features.AllFeatures.Find(x => x.Id == featureId);

                if (feature != null)
                {
                    features.Add(feature);
                }
            }

            return features;
        }

        /// <summary>
        /// Hard-coded defaults: one tab for AssistantTaskTabbedPage and nine for MyTaskTabbedPage.
        /// Entries are not listed in TabOrder (the notes tab with 5 comes before the checklist with
        /// 4), which does not matter because every consumer sorts by TabOrder. Type names are
        /// stored as Type.ToString() strings, which UpdateTabItemsInfo later compares against. Only
        /// the assistants tab is tied to a feature, the CallarelAssistants id that _GetFeatureList
        /// resolves.
        /// </summary>
        private List<TabbedPageSetting> _GetDefaultTabbedPageSettings()
        {

            return new List<TabbedPageSetting>
            {
                new TabbedPageSetting
                {
                    // TabOrder is compared only within one page, so both pages can start their
                    // first tab at 0.
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(WorkingTimeListContentView).ToString(),
                    TabTitleResxCode = "WorkingTimeListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = false,
                    TabOrder = 0,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE192" // access_alarm = 0xE192,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(AssistantTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "AssistantTaskTabbedPage",
                    TabView = typeof(WorkingTimeListContentView).ToString(),
                    TabTitleResxCode = "WorkingTimeListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = false,
                    TabOrder = 0,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE192"
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(MaterialListContentView).ToString(),
                    TabTitleResxCode = "MaterialListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 1,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE869"// list_1622316_1280 = 0xE869,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(DocumentListContentView).ToString(),
                    TabTitleResxCode = "DocumentListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 2,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE2BC" // documents = 0xE2BC,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(ProtocolListContentView).ToString(),
                    TabTitleResxCode = "ProtocolListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 3,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE8B0" // event_available_black_24dp_1 = 0xE8B0,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(NotesContentView).ToString(),
                    TabTitleResxCode = "NotesTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 5,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE616" // insert_comment = 0xE616,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(CheckListContentView).ToString(),
                    TabTitleResxCode = "CheckListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 4,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE065" // add_task_black_24dp_1 = 0xE065,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(ServiceCodeListContentView).ToString(),
                    TabTitleResxCode = "ServiceCodeListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 6,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE86F" // work_black_24dp_1 = 0xE86F,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(CoworkerListContentView).ToString(),
                    TabTitleResxCode = "CoworkerListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 7,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE7FB" // person_black_24dp_1 = 0xE7FB,
                },
                new TabbedPageSetting
                {
                    TabbedPage = typeof(MyTaskTabbedPage).ToString(),
                    TabbedPageTitleResxCode = "MyTaskTabbedPage",
                    TabView = typeof(AssistantListContentView).ToString(),
                    TabTitleResxCode = "AssistantsListTabPage",
                    IsVisible = true,
                    IsVisibilityChangeable = true,
                    TabOrder = 8,
                    IconFontFamilyIos = _materialFontIos,
                    IconFontFamilyAndroid = _materialFontAndroid,
                    IconFontFamilyUwp = _materialFontUwp,
                    IconFont = "\uE174", // group_1 = 0xE174
                    RelatedToFeatures = Interfaces.Features.CallarelAssistants.Id
                }
            };
        }
        /// <summary>
        /// Builds the layout cache from visible settings only, in ascending TabOrder. Hidden tabs
        /// get no layout, so GetTabViewItemLayouts does not list them and RegisterViewsToRegion
        /// does not register them. Titles use the same "N/A" fallback as _GetTabInfos, and the icon
        /// font follows the running platform in the same way.
        /// </summary>
        private List<TabViewItemLayout> _GetTabViewItemLayouts(ICollection<TabbedPageSetting> tabbedPageSettings)
        {
            var result = new List<TabViewItemLayout>();

            foreach (var tabbedPageSetting in tabbedPageSettings
                .Where(t => t.IsVisible)
                .OrderBy(x => x.TabOrder))
            {
                var layout = new TabViewItemLayout();

                layout.TabbedPageType = Type.GetType(tabbedPageSetting.TabbedPage);
                layout.TabItemTitle = tabbedPageSetting.TabTitleResxCode.IsNullOrEmpty() ? "N/A" : Localizer.GetText(tabbedPageSetting.TabTitleResxCode);
                layout.TabViewItemType = Type.GetType(tabbedPageSetting.TabView);
                layout.TabItemIcon = tabbedPageSetting.IconFont;
                layout.TabOrder = tabbedPageSetting.TabOrder;

                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        layout.TabItemIconFont = tabbedPageSetting.IconFontFamilyIos;
                        break;
                    case Device.Android:
                        layout.TabItemIconFont = tabbedPageSetting.IconFontFamilyAndroid;
                        break;
                    case Device.UWP:
                        layout.TabItemIconFont = tabbedPageSetting.IconFontFamilyUwp;
                        break;
                }

                result.Add(layout);
            }

            return result;
        }

        /// <summary>
        /// Records a new instance of a mapped region. Its counter is one more than the highest
        /// counter still tracked for the key: the first call gets 1 and the second gets 2, and if
        /// instance 2 is destroyed while 1 remains, the next call gets 2 again. An unmapped key
        /// throws before anything is recorded.
        /// </summary>
        public RegionInfo InitRegion(string regionKey)
        {
            if (_currentRegions == null)
            {
                _currentRegions = new List<RegionInfo>();
            }

            if (!_RegionMapping.TryGetValue(regionKey, out var regionRelatedViewType))
            {
                throw new ArgumentException("Region mapping is not specified for " + regionKey);
            }

            var regionInfos = _currentRegions.Where(t => t.RegionKey == regionKey).Select(i => i);
            int regionCounter = 0;

            if (!regionInfos.IsNullOrEmpty())
            {
                regionCounter = regionInfos.Max(t => t.RegionCounter);
            }

            // ViewsRegistered starts false, which is the state GetInitializedRegionInfo looks for.
            var regionInfo = new RegionInfo
            {
                RegionKey = regionKey,
                RegionCounter = regionCounter + 1,
                RegionRelatedViewType = regionRelatedViewType,
                ViewsRegistered = false,
            };


            _currentRegions.Add(regionInfo);

            return regionInfo;
        }

        /// <summary>
        /// Returns the first tracked instance of the key whose views are not yet registered, which
        /// is the oldest pending one. InitRegion has to have run for the key first, otherwise this
        /// throws.
        /// </summary>
        public RegionInfo GetInitializedRegionInfo(string regionKey)
        {
            var existingRegionInfo = _currentRegions.Find(t => t.RegionKey == regionKey && t.ViewsRegistered == false);

            if (existingRegionInfo != null)
            {
                return existingRegionInfo;
            }

            throw new InvalidOperationException($"Region {regionKey} must be intialized in view first");
        }

        /// <summary>
        /// Stops tracking the instance with this region name, if there is one, and removes the
        /// region from Prism's manager in either case.
        /// </summary>
        public void DestroyRegion(IRegionManager regionManager, string regionName)
        {
            var regionInfo = _currentRegions.Find(t => t.RegionName == regionName);

            if (regionInfo != null)
            {
                _currentRegions.Remove(regionInfo);
            }

            regionManager.Regions.Remove(regionName);
        }

        /// <summary>
        /// Adds each visible tab view of the region's page to the Prism region and skips view types
        /// already present, so a repeated call adds no duplicates. It then flags the instance,
        /// which makes GetInitializedRegionInfo move on to the next pending one. The region has to
        /// exist in the manager by name, otherwise this throws without flagging.
        /// </summary>
        public void RegisterViewsToRegion(IRegionManager regionManager, RegionInfo regionInfo)
        {
            if (regionManager.Regions.ContainsRegionWithName(regionInfo.RegionName))
            {
                foreach (var tabItem in GetTabViewItemLayouts(regionInfo.RegionKey).Where(x => x.TabbedPageType == regionInfo.RegionRelatedViewType))
                {
                    if (regionManager.Regions[regionInfo.RegionName].Views.FirstOrDefault(v => v.GetType() == tabItem.TabViewItemType) == null)
                    {
                        regionManager.RegisterViewWithRegion(regionInfo.RegionName, tabItem.TabViewItemType);
                    }
                }

                regionInfo.ViewsRegistered = true;
            }
            else
            {
                throw new InvalidOperationException($"No region name '{regionInfo.RegionName}' is set up in {regionInfo.RegionRelatedViewType}");
            }
        }

        /// <summary>
        /// Copies order and visibility flags back onto each setting whose page and view type
        /// strings match; infos with no match are ignored. The layout cache is then rebuilt, so
        /// hiding a tab removes it from later layout queries and region registrations. Changes last
        /// only until InitAsync or ResetAsync runs again.
        /// </summary>
        public async Task UpdateTabItemsInfo(ICollection<ITabItemInfo> tabItemInfos)
        {
            foreach (var tabItenInfo in tabItemInfos)
            {
                // Type.ToString() yields the same full name that the defaults stored, which makes
                // this string comparison line up.
                var tabSetting = _tabbedPagesSettings.FirstOrDefault(x => x.TabbedPage == tabItenInfo.TabbedPage.ToString() && x.TabView == tabItenInfo.TabView.ToString());

                if (tabSetting != null)
                {
                    tabSetting.TabOrder = tabItenInfo.TabOrder;
                    tabSetting.IsVisible = tabItenInfo.IsVisible;
                    tabSetting.IsVisibilityChangeable = tabItenInfo.IsVisibilityChangeable;
                    tabSetting.IsOrderChangeable = tabItenInfo.IsOrderChangeable;
                }
            }

            await _RefreshTabViewItemLayoutsCache();
        }

        /// <summary>
        /// Performs a synchronous rebuild and returns an already completed task.
        /// </summary>
        private Task _RefreshTabViewItemLayoutsCache()
        {
            _tabItemsLayouts = _GetTabViewItemLayouts(_tabbedPagesSettings);

            return Task.CompletedTask;
        }

        #endregion Implementation of ISettings
    }
}
