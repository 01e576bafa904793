/*
 * Keeps the per-page tab configuration of the two tabbed pages in the local database and turns it
 * into localized tab descriptions and cached layouts for the UI regions. InitAsync merges a
 * built-in default tab list, adjusted by app settings, into the stored rows and then rebuilds the
 * layout cache that GetTabViewItemLayouts, GetDefaultNavigationUri and RegisterViewsToRegion read,
 * so it must run before them. UpdateTabItemsInfo writes user edits back and refreshes the same
 * cache, while a language change deletes the stored rows and rebuilds them. Region bookkeeping
 * follows the order InitRegion, GetInitializedRegionInfo, RegisterViewsToRegion, and finally
 * DestroyRegion when the view goes away.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using ALTEVO.CALLAREL.Client.Styles;
using ALTEVO.CALLAREL.Client.Views;
using Prism.Events;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    public class TabSettings : BaseSettings, ITabSettings
    {
        #region Fields
        /// <summary>
        /// Platform-specific font resources read once in the constructor; the per-platform strings
        /// below are copied into every default tab row.
        /// </summary>
        private readonly OnPlatform<string> _fontMaterialFamily;
        private readonly OnPlatform<string> _fontAwesomeFamily;
        private readonly string _materialFontIos;
        private readonly string _materialFontAndroid;
        private readonly string _materialFontUwp;

        private readonly string _awesomeFontIos;
        private readonly string _awesomeFontAndroid;
        private readonly string _awesomeFontUwp;

        /// <summary>
        /// Every region created by InitRegion, including destroyed ones, which stay in the list
        /// marked obsolete so their counters are not reused.
        /// </summary>
        private List<RegionInfo> _currentRegions;
        /// <summary>
        /// Holds only visible, feature-allowed tabs ordered by TabOrder; rebuilt from the database
        /// by _RefreshTabViewItemLayoutsCache.
        /// </summary>
        private List<TabViewItemLayout> _tabItemsLayouts; // cache

        // relation between a region key name for TabView UI and it's TabbedPage type
        private readonly Dictionary<string, Type> _RegionMapping = new Dictionary<string, Type>
        {
           { RegionKeyNames.MyTaskTabbedPageRegion, typeof(MyTaskTabbedPage) },
           { RegionKeyNames.AssistantTaskTabbedPageRegion, typeof(AssistantTaskTabbedPage) },
        };
        #endregion

        #region Properties
        private IAppDataContext DataContext { get; }
        private ILocalizer Localizer { get; }
        #endregion

        #region Constructor
        public TabSettings(IAppDataContext dataContext, ILocalizer localizer, IEventAggregator eventAggregator, Lazy<IAppSettingsProvider> appSettingsProvider, ILocalEnvironmentService localEnvironmentService)
            : base(eventAggregator, appSettingsProvider)
        {
            DataContext = dataContext.NotNull(null);
            Localizer = localizer.NotNull(null);
            _localEnvironmentService = localEnvironmentService.NotNull(null);

            // The two resources are looked up by key in the application styles and then split into
            // one font name per platform.
            _fontMaterialFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontMaterial");
            _fontAwesomeFamily = StyleHelper.TryGetResourceValue<OnPlatform<string>>("FontAwesome");

            // Each OnPlatform entry is matched by its first platform name only; when no entry
            // matches, FirstOrDefault yields null and the font string stays null.
            _materialFontUwp = _fontMaterialFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "UWP")?.Value as string;
            _materialFontIos = _fontMaterialFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "iOS")?.Value as string;
            _materialFontAndroid = _fontMaterialFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "Android")?.Value as string;

            _awesomeFontIos = _fontAwesomeFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "iOS")?.Value as string;
            _awesomeFontAndroid = _fontAwesomeFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "Android")?.Value as string;
            _awesomeFontUwp = _fontAwesomeFamily.Platforms.FirstOrDefault(p => p.Platform[0] == "UWP")?.Value as string;

            // A language change triggers LanguageChanged, which resets the stored tab rows.
            EventAggr.GetEvent<LanguageChangedEvent>().Subscribe(() => { LanguageChanged(); });
        }

        #endregion

        #region IBaseSettings implementation

        public override async Task InitAsync()
        {
            try
            {
                // Loaded before the defaults so that existing rows, including any user edits to
                // visibility and order, are left untouched.
                var currentTabbedPageSettings = (await DataContext.TabbedPagesSetting.GetAllAsync());
                // The defaults already carry visibility, order and removal decisions taken from
                // app settings.
                var defaultSettings = _GetDefaultTabbedPageSettings();
                var defaultTabs = new List<TabbedPageSetting>();
                foreach (var dt in defaultSettings)
                {
                    // A row counts as present when both the page type string and the view type
                    // string match; for example, if only the notes tab row is missing, only that
                    // default is inserted.
                    var current = currentTabbedPageSettings.FirstOrDefault(x => x.TabbedPage == dt.TabbedPage && x.TabView == dt.TabView);
                    if (current == null) defaultTabs.Add(dt);
                }
                if (defaultTabs.Any()) // we have some new settings -- update db accordingly
                    await DataContext.TabbedPagesSetting.InsertAllAsync(defaultTabs);
                // Runs on every successful init, so the cache reflects both old rows and newly
                // inserted ones.
                await _RefreshTabViewItemLayoutsCache();
            }
            catch
            {
            }
        }

        public override async Task ResetAsync()
        {
            // Deleting every row makes the following InitAsync insert the full default list again,
            // so stored order and visibility return to the values derived from app settings.
            await DataContext.TabbedPagesSetting.DeleteAllAsync();
            await InitAsync();
        }
        #endregion

        #region ITabSettings interface implementation

        /// <summary>
        /// Handle the language changed event - resets the settings
        /// </summary>
        public async void LanguageChanged()
        {
            // Titles are localized when rows are read, so after the reset the rebuilt cache
            // carries titles in the new language.
            await ResetAsync();
        }

        /// <summary>
        /// Get info for all declared tabbed pages
        /// </summary>
        /// <returns></returns>
        public async Task<List<ITabItemInfo>> GetTabItemsInfo()
        {
            // Unlike the layout cache, this path returns hidden tabs as well, so a settings screen
            // can show and re-enable them.
            var settings = await DataContext.TabbedPagesSetting.GetAllAsync();
            var result = _GetTabInfos(settings);
            return FilterTabItemsInfoByFeatures(result);
        }

        private List<ITabItemInfo> FilterTabItemsInfoByFeatures(ICollection<ITabItemInfo> list)
        {
            // An item with no related features is always kept; one with features is kept when at
            // least one of them is allowed.
            return list.Where(x => IsItemAvailableByFeatures(x.RelatedToFeatures)).ToList();
        }

        /// <summary>
        /// Get info for specific tabbed page
        /// </summary>
        /// <param name="tabbedPage"></param>
        /// <returns></returns>
        public async Task<List<ITabItemInfo>> GetTabItemsInfo(Type tabbedPage)
        {
            // Compares the resolved page Type, so rows whose type string did not resolve have a
            // null TabbedPage and never match.
            return (await GetTabItemsInfo()).Where(t => t.TabbedPage == tabbedPage).ToList();
        }

        /// <summary>
        /// Gets all tab items which can be displayed in specific region 
        /// </summary>
        /// <param name="regionKey">region key</param>
        /// <returns></returns>
        public List<TabViewItemLayout> GetTabViewItemLayouts(string regionKey)
        {
            // Keys not in the region mapping give null rather than an empty list.
            if (_RegionMapping.TryGetValue(regionKey, out var tabbedPageType))
            {
                // Reads the cache filled by InitAsync or UpdateTabItemsInfo; only visible,
                // feature-allowed tabs are in it.
                return _tabItemsLayouts.Where(t => t.TabbedPageType == tabbedPageType).OrderBy(x => x.TabOrder).ToList();
            }
            return null;
        }

        /// <summary>
        /// Gets the navigation uri for tabbed page defined by region name
        /// 
        /// This method returns first tab item by tab order
        /// </summary>
        /// <param name="regionKeyName"></param>
        /// <returns></returns>
        public Uri GetDefaultNavigationUri(string regionKeyName)
        {
            if (_RegionMapping.TryGetValue(regionKeyName, out var tabbedPageType))
            {
                // For the task page this picks the visible tab with the lowest TabOrder, for
                // example the working-time tab with order 0 when it is visible.
                var firstTab = _tabItemsLayouts.Where(t => t.TabbedPageType == tabbedPageType).OrderBy(x => x.TabOrder).FirstOrDefault();
                // The URI is just the view type's short name, relative, such as
                // "WorkingTimeListContentView".
                if (firstTab != null) return new Uri(firstTab.TabViewItemType.Name, UriKind.RelativeOrAbsolute);
            }
            return null;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Fills in TabItemInfo for additional items
        /// </summary>
        /// <param name="tabbedPageSettings"></param>
        /// <returns></returns>
        private List<ITabItemInfo> _GetTabInfos(ICollection<TabbedPageSetting> tabbedPageSettings)
        {
            var result = new List<ITabItemInfo>();
            // A null or empty collection yields an empty list.
            if (tabbedPageSettings != null && tabbedPageSettings.Any())
            {
                foreach (var tp in tabbedPageSettings)
                {
                    // Stored type strings are turned back into Type objects, and resource codes
                    // into localized text; an empty code gives the literal "N/A".
                    var itemInfo = new TabItemInfo
                    {
                        TabbedPage = Type.GetType(tp.TabbedPage),
                        TabbedPageTitle = tp.TabbedPageTitleResxCode.IsNullOrEmpty() ? "N/A" : Localizer.GetText(tp.TabbedPageTitleResxCode),
                        TabView = Type.GetType(tp.TabView),
                        TabTitle = tp.TabTitleResxCode.IsNullOrEmpty() ? "N/A" : Localizer.GetText(tp.TabTitleResxCode),
                        IsVisible = tp.IsVisible,
                        IsVisibilityChangeable = tp.IsVisibilityChangeable,
                        IsOrderChangeable = tp.IsOrderChangeable,
                        TabOrder = tp.TabOrder,
                        IconFont = tp.IconFont
                    };
                    // On a platform other than these three the icon font family is left unset.
                    switch (Device.RuntimePlatform)
                    {
                        case Device.iOS: itemInfo.IconFontFamily = tp.IconFontFamilyIos; break;
                        case Device.Android: itemInfo.IconFontFamily = tp.IconFontFamilyAndroid; break;
                        case Device.UWP: itemInfo.IconFontFamily = tp.IconFontFamilyUwp; break;
                    }
                    itemInfo.RelatedToFeatures = _GetFeatureList(tp.RelatedToFeatures);
                    result.Add(itemInfo);
                }

            }
            // Sorted by localized page title first, so both pages' tabs are grouped, then by tab
            // order within each page.
            return result.OrderBy(x => x.TabbedPageTitle).ThenBy(x => x.TabOrder).ToList();
        }

        /// <summary>
        /// Parses a comma-separated list of feature ids into known Feature objects.
        /// </summary>
        private static List<Feature> _GetFeatureList(string featureStrings)
        {
            var features = new List<Feature>();
            if (featureStrings.IsNullOrEmpty())
            {
                return features;
            };
            // Parts are not trimmed, so "a, b" yields " b", which matches no id and is skipped, as
            // is any unknown id.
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

        private List<TabbedPageSetting> _GetDefaultTabbedPageSettings()
        {
            // Ten default rows: one for the assistant page and nine for the task page; list
            // position does not matter because every consumer orders by TabOrder (the notes row,
            // order 5, is listed before the checklist row, order 4).
            var defaultTabs = new List<TabbedPageSetting>
            {
                new TabbedPageSetting
                {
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
                    IconFont = "\uE192"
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
                    IconFont = "\uEA3C"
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
                    IconFont = "\uE2BC"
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
                    IconFont = "\uE8B0"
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
                    IconFont = "\uE616"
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
                    IconFont = "\uE065"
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
                    IconFont = "\uE86F"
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
                    IconFont = "\uE7FB"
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
                    IconFont = "\uE174",
                    RelatedToFeatures = Interfaces.Features.CallarelAssistants.Id
                },
            };
            // Disabled tabs are collected here and removed after the loop, because the list cannot
            // be changed while foreach walks it.
            var toRemove = new List<TabbedPageSetting>();
            foreach (TabbedPageSetting setting in defaultTabs)
            {
                // The app setting is keyed by the page's title code and its select values by the
                // tab's title code, so each default row looks up its own entry.
                var item = AppSettingsProvider.GetSetting(setting.TabbedPageTitleResxCode);

                var currentItems = item?.SelectValues;
                var currentItem = currentItems?.FirstOrDefault(x => x.Value == setting.TabTitleResxCode);

                if (currentItem != null)
                {
                    // A disabled entry drops the tab from the defaults, so no row is inserted for
                    // it.
                    if (!currentItem.IsEnabled)
                    {
                        setting.Id = Guid.NewGuid().ToString();
                        toRemove.Add(setting);
                        continue;
                    }
                    // An enabled entry overrides the hard-coded visibility and order; order
                    // changes are allowed only when the user may edit the setting.
                    setting.IsVisible = currentItem.IsSelected;
                    setting.TabOrder = currentItem.Order;
                    setting.IsOrderChangeable = item.IsEditByUser && currentItem.IsEnabled;
                }

                // Looked up by the tab's title code, independent of the page-level setting above.
                var settingGroup = AppSettingsProvider.GetSettingsGroup(setting.TabTitleResxCode);
                // With no page setting, or one the user may edit, visibility changeability comes
                // from the group's "IsVisibilityChangeable" value; when the group has no such
                // item, the hard-coded value stays.
                if (item?.IsEditByUser ?? true)
                {
                    var groupItem = settingGroup?.AppSettings?.FirstOrDefault(x => x.Id == "IsVisibilityChangeable");
                    var groupDefaultValue = true;
                    if (groupItem != null)
                    {
                        // A value that does not parse as a boolean falls back to true; for example
                        // "False" gives false, and "x" gives true.
                        setting.IsVisibilityChangeable = (item?.IsEditByUser ?? true) && ((bool.TryParse(groupItem.Value, out var differ) ? differ : groupDefaultValue));
                    }
                }
                else
                {
                    // Reached only when the page setting exists and is not user-editable, so this
                    // always sets false.
                    setting.IsVisibilityChangeable = item.IsEditByUser;
                }
            }
            foreach (var item in toRemove)
            {
                defaultTabs.Remove(item);
            }
            return defaultTabs;
        }
        private List<TabViewItemLayout> _GetTabViewItemLayouts(ICollection<TabbedPageSetting> tabbedPageSettings)
        {
            var layouts = new List<TabViewItemLayout>();
            // Hidden rows are skipped and the rest are taken in TabOrder, so the cache is already
            // ordered per page.
            foreach (var tp in tabbedPageSettings.Where(t => t.IsVisible).OrderBy(x => x.TabOrder))
            {
                var featuresString = _GetFeatureList(tp.RelatedToFeatures);
                // Tabs whose related features are all disallowed never reach the layouts, so no
                // view is registered for them.
                if (!IsItemAvailableByFeatures(featuresString)) continue;
                var layout = new TabViewItemLayout();
                layout.TabbedPageType = Type.GetType(tp.TabbedPage);
                layout.TabItemTitle = tp.TabTitleResxCode.IsNullOrEmpty() ? "N/A" : Localizer.GetText(tp.TabTitleResxCode);
                layout.TabViewItemType = Type.GetType(tp.TabView);
                layout.TabItemIcon = tp.IconFont;
                layout.TabOrder = tp.TabOrder;

                // As in _GetTabInfos, an unlisted platform leaves the icon font unset.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS: layout.TabItemIconFont = tp.IconFontFamilyIos; break;
                    case Device.Android: layout.TabItemIconFont = tp.IconFontFamilyAndroid; break;
                    case Device.UWP: layout.TabItemIconFont = tp.IconFontFamilyUwp; break;
                }

                layouts.Add(layout);
            }
            return layouts;
        }

        #endregion

        public RegionInfo InitRegion(string regionKey)
        {
            // Created lazily on the first region, so GetInitializedRegionInfo and DestroyRegion
            // depend on InitRegion having run at least once.
            _currentRegions ??= new List<RegionInfo>();

            // Only the two mapped region keys are accepted; any other key throws.
            if(!_RegionMapping.TryGetValue(regionKey, out var regionViewType))
            {
                throw new ArgumentException($"Region mapping is not specified for {regionKey}");
            }
            int count = 0;
            var regions = _currentRegions.Where(t => t.RegionKey == regionKey).Select(i => i);
            // The new counter is one past the highest existing counter for the key; with regions 1
            // and 2 already present, obsolete or not, the new one gets 3.
            if (!regions.IsNullOrEmpty()) count = regions.Max(t => t.RegionCounter);
            // Starts unregistered, which is what GetInitializedRegionInfo looks for.
            var region = new RegionInfo { RegionKey = regionKey, RegionCounter = count + 1, RegionRelatedViewType = regionViewType, ViewsRegistered = false };
            _currentRegions.Add(region);
            return region;
        }

        public RegionInfo GetInitializedRegionInfo(string regionKey)
        {
            // Returns the earliest created region for the key that is neither registered nor
            // destroyed; once RegisterViewsToRegion marks it registered, the next call moves on to
            // a later one or throws.
            var regionInfo = _currentRegions.Find(t => (t.RegionKey == regionKey) && !(t.ViewsRegistered) && !(t.IsObsolete));
            if (regionInfo != null) return regionInfo;
            throw new InvalidOperationException($"Region {regionKey} must be intialized in view first");
        }

        public void DestroyRegion(IRegionManager regionManager, string regionName)
        {
            // Marks the bookkeeping entry obsolete instead of deleting it, keeping its counter
            // counted in InitRegion.
            var regionInfo = _currentRegions.Find(t => t.RegionName == regionName);
            if (regionInfo != null)
                regionInfo.IsObsolete = true;
            // The region is removed from the region manager even when no matching entry was found.
            regionManager.Regions.Remove(regionName);
        }

        public void RegisterViewsToRegion(IRegionManager regionManager, RegionInfo regionInfo)
        {
            // The view must have declared the region under this name before registration;
            // otherwise an exception names the expected region.
            if (regionManager.Regions.ContainsRegionWithName(regionInfo.RegionName))
            {
                // Uses the cached layouts, so only visible, feature-allowed tabs are registered,
                // in tab order.
                var tabViewItemLayouts = GetTabViewItemLayouts(regionInfo.RegionKey).Where(x => x.TabbedPageType == regionInfo.RegionRelatedViewType);
                foreach (var tabItem in tabViewItemLayouts)
                {
                    // Views whose type is already in the region are skipped, so calling this again
                    // does not add duplicates.
                    if (regionManager.Regions[regionInfo.RegionName].Views.FirstOrDefault(v => v.GetType() == tabItem.TabViewItemType) == null)
                    {
                        regionManager.RegisterViewWithRegion(regionInfo.RegionName, tabItem.TabViewItemType);
                    }
                }
                // Set only after every view is registered, which stops GetInitializedRegionInfo
                // from returning this region again.
                regionInfo.ViewsRegistered = true;
            }
            else
            {
                throw new InvalidOperationException($"No region name '{regionInfo.RegionName}' is set up in {regionInfo.RegionRelatedViewType}");
            }
        }



        /// <summary>
        /// Update settings and save it to database
        /// </summary>
        /// <param name="tabItemInfos"></param>
        /// <returns></returns>
        public async Task UpdateTabItemsInfo(ICollection<ITabItemInfo> tabItemInfos)
        {
            // Rows are matched by the same type strings the defaults were stored with; incoming
            // items with no stored row are ignored.
            var currentSettings = (await DataContext.TabbedPagesSetting.GetAllAsync());
            foreach (var t in tabItemInfos)
            {
                var currentSetting = currentSettings.FirstOrDefault(x => x.TabbedPage == t.TabbedPage.ToString() && x.TabView == t.TabView.ToString());
                if (currentSetting != null)
                {
                    // Only order and the three flags are written back; titles, icons and features
                    // in the row stay as stored.
                    currentSetting.TabOrder = t.TabOrder;
                    currentSetting.IsVisible = t.IsVisible;
                    currentSetting.IsVisibilityChangeable = t.IsVisibilityChangeable;
                    currentSetting.IsOrderChangeable = t.IsOrderChangeable;
                    await DataContext.TabbedPagesSetting.UpdateAsync(currentSetting);
                }
            }
            // Rebuilt after all updates so the layouts match the saved order and visibility.
            await _RefreshTabViewItemLayoutsCache();
        }

        /// <summary>
        /// Decides per feature whether tabs tied to it are available; assigned in the constructor.
        /// </summary>
        private readonly ILocalEnvironmentService _localEnvironmentService;

        private async Task _RefreshTabViewItemLayoutsCache()
        {
            // Re-reads every stored row instead of patching the cache, so it matches the database
            // after each insert or update.
            _tabItemsLayouts = _GetTabViewItemLayouts(await DataContext.TabbedPagesSetting.GetAllAsync());
        }

        private bool IsItemAvailableByFeatures(List<Feature> features)
        {
            // A tab tied to no feature is available everywhere; otherwise one allowed feature is
            // enough, so a tab tied to two features stays visible when only one of them is
            // allowed.
            if (!features.Any()) return true;
            return features.Any(f => _localEnvironmentService.IsAllowedFeature(f));
        }
    }
}
