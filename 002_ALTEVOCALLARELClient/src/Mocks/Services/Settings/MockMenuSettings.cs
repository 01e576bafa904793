/*
 * Serves an in-memory set of menu item settings for several menu groups and turns them into
 * ready-to-show menu items or editable configs. InitAsync or ResetAsync must run first, because
 * they fill _menuSettings; until then the read methods return empty lists. GetMenuItemsAsync keeps
 * the settings of one group, sorts them by Order and pairs each with a map entry by MenuItemId. A
 * menu item is produced only when the map entry exists, is allowed by the current feature flags
 * and the setting is visible. UpdateMenuItemSettings writes visibility and order back onto the
 * stored settings by their composite Id, so later calls see the change until the next reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Settings
{
    public class MockMenuSettings : IMenuSettings
    {
        /// <summary>
        /// Held lazily and only resolved when AppSettingsProvider is read; no other member of this
        /// class touches it.
        /// </summary>
        private readonly Lazy<IAppSettingsProvider> _appSettingsProvider;
        /// <summary>
        /// Built by _SetMockMenuItems and null before the first InitAsync or ResetAsync. The read
        /// and update methods pass it through IsNullOrEmpty, so an uninitialised instance yields
        /// empty results instead of failing.
        /// </summary>
        private List<MenuItemSetting> _menuSettings;
        private ILocalizer Localizer { get; }
        /// <summary>
        /// Resolved on each access to Value inside the mapping builders, so the feature checks run
        /// against whatever the service reports at call time.
        /// </summary>
        private Lazy<ILocalEnvironmentService> LocalEnvironmentService { get; }
        /// <summary>
        /// These ids are written into MenuItemSetting.MenuItemId by the settings builders and into
        /// MenuItemMap.MenuItemId by the mapping builders. GetMenuItemsAsync pairs the two only on
        /// equal strings, so both sides must keep reading the same property.
        /// </summary>
        public string MyTasksMenuItemId => _MyTasksMenuItemId;
        private string _MyTasksMenuItemId = "MyTasksMenuItem";
        public string AssistantTasksMenuItemId => _AssistantTasksMenuItemId;
        private string _AssistantTasksMenuItemId = "AssistantTasksMenuItem";
        public string StockListMenuItemId => _StockListMenuItemId;
        private string _StockListMenuItemId = "StockListMenuItem";
        public string ActualStockListMenuItemId => _ActualStockListMenuItemId;
        private string _ActualStockListMenuItemId = "ActualStockListMenuItem";
        public string CommunicationMenuItemId => _CommunicationMenuItemId;
        private string _CommunicationMenuItemId = "CommunicationMenuItem";
        public string ServiceRequestMenuItemId => _ServiceRequestMenuItemId;
        private string _ServiceRequestMenuItemId = "ServiceRequestMenuItem";
        public string ActivityMenuItemId => _ActivityMenuItemId;
        private string _ActivityMenuItemId = "ActivityMenuItem";
        public string AttendanceMenuItemId => _AttendanceMenuItemId;
        private string _AttendanceMenuItemId = "AttendanceMenuItem";
        public string TimeTrackingMenuItemId => _TimeTrackingMenuItemId;
        private string _TimeTrackingMenuItemId = "TimeTrackingMenuItem";
        public string VacationMenuItemId => _VacationMenuItemId;
        private string _VacationMenuItemId = "VacationMenuItem";
        public string ContactsMenuItemId => _ContactsMenuItemId;
        private string _ContactsMenuItemId = "ContactsMenuItem";
        public string SettingsMenuItemId => _SettingsMenuItemId;
        private string _SettingsMenuItemId = "SettingsMenuItem";
        public string AboutMenuItemId => _AboutMenuItemId;
        private string _AboutMenuItemId = "AboutMenuItem";
        public string InfoMenuItemId => _InfoMenuItemId;
        private string _InfoMenuItemId = "InfoMenuItem";
        public string TestUIMenuItemId => _TestUIMenuItemId;
        private string _TestUIMenuItemId = "TestUIMenuItem";
        public string LoadTestMenuItemId => _LoadTestMenuItemId;
        private string _LoadTestMenuItemId = "LoadTestMenuItem";
        /// <summary>
        /// The MyTask ids below appear only in the MyTaskToolbarMenuGroup settings, which have no
        /// default map here.
        /// </summary>
        public string MyTaskCompleteTaskMenuItemId => _MyTaskCompleteTaskMenuItemId;
        private string _MyTaskCompleteTaskMenuItemId = "MyTaskCompleteTaskMenuItem";
        public string MyTaskCreateActivityMenuItemId => _MyTaskCreateActivityMenuItemId;
        private string _MyTaskCreateActivityMenuItemId = "MyTaskCreateActivityMenuItem";
        public string MyTaskRejectTaskMenuItemId => _MyTaskRejectTaskMenuItemId;
        private string _MyTaskRejectTaskMenuItemId = "MyTaskRejectTaskMenuItem";
        public string MyTaskRestartTaskMenuItemId => _MyTaskRestartTaskMenuItemId;
        private string _MyTaskRestartTaskMenuItemId = "MyTaskRestartTaskMenuItem";
        public string MyTaskCreateUnplannedTaskMenuItemId => _MyTaskCreateUnplannedTaskMenuItemId;
        private string _MyTaskCreateUnplannedTaskMenuItemId = "MyTaskCreateUnplannedTaskMenuItem";
        public string MyTaskCalendarEventMenuItemId => _MyTaskCalendarEventMenuItemId;
        private string _MyTaskCalendarEventMenuItemId = "MyTaskCalendarEventMenuItem";
        public string MyTaskCreateServiceRequestMenuItemId => _MyTaskCreateServiceRequestMenuItemId;
        private string _MyTaskCreateServiceRequestMenuItemId = "MyTaskCreateServiceRequestMenuItem";

        public MockMenuSettings(
            Lazy<IAppSettingsProvider> appSettingsProvider, 
            ILocalizer localizer,
            Lazy<ILocalEnvironmentService> localEnvironmentService)
        {
            // The provider is null-checked by hand with an ArgumentNullException, while the other
            // two arguments go through Ensure.NotNull.
            _appSettingsProvider = appSettingsProvider ?? throw new ArgumentNullException(nameof(appSettingsProvider));
            this.Localizer = Ensure.NotNull(localizer);
            this.LocalEnvironmentService = Ensure.NotNull(localEnvironmentService);
        }

        /// <summary>
        /// Reading this forces the lazy provider to be created on first access.
        /// </summary>
        public IAppSettingsProvider AppSettingsProvider => _appSettingsProvider.Value;
        
        /// <summary>
        /// Returns configs only for HomePageMenuGroup settings, in the stored list order and not
        /// sorted by Order, including hidden ones with IsVisible copied so a caller can toggle
        /// them. Id is the composite setting Id, which UpdateMenuItemSettings later uses to find
        /// the stored setting.
        /// </summary>
        public Task<List<MenuItemConfig>> GetMenuItemConfigs()
        {
            var menuConfigs = new List<MenuItemConfig>();
            if(!_menuSettings.IsNullOrEmpty())
            {
                foreach (var menuItem in _menuSettings.Where(t => t.MenuGroup == MenuGroup.HomePageMenuGroup))
                {
                    // Title is localised here from the resx code, so the config carries display
                    // text, not the code.
                    menuConfigs.Add(new MenuItemConfig
                    {
                        Id = menuItem.Id,
                        Title = this.Localizer.GetText(menuItem.TitleResxCode),
                        Icon = menuItem.IconFont,
                        IconFontFamily = IconHelper.GetPlatformFontFamily(menuItem.IconFontFamily),
                        MenuGroup = menuItem.MenuGroup,
                        Order = menuItem.Order,
                        IsVisible = menuItem.IsVisible
                    });
                }
            }

            // No asynchronous work happens; the list is wrapped in a completed task.
            return Task.FromResult(menuConfigs);
        }
        
        /// <summary>
        /// Filters the stored settings to one group and sorts them ascending by Order. For each
        /// setting it takes the first map entry with the same MenuItemId and emits a MenuItem only
        /// when that entry exists, is allowed and the setting is visible. Example: for
        /// MainPageMenuGroup the Info, TestUI and LoadTest settings have Order 300 to 320, so they
        /// land after About at 100.
        /// </summary>
        public Task<List<MenuItem>> GetMenuItemsAsync(MenuGroup menuGroup, List<MenuItemMap> menuItemsMap)
        {
            var menuItems = new List<MenuItem>();
            // A null or empty map list gives an empty result, which is what the single-argument
            // overload relies on if a group's map comes back null.
            if (!_menuSettings.IsNullOrEmpty() && !menuItemsMap.IsNullOrEmpty())
            {
                // OrderBy is a stable sort, so settings with equal Order keep their list order.
                var settingsMenu = _menuSettings.Where(t => t.MenuGroup == menuGroup)?.OrderBy(x => x.Order)?.ToList();

                foreach (var itemSetting in settingsMenu)
                {
                    // Settings without a matching map entry are dropped silently. If the map held
                    // two entries with one id, only the first would count.
                    var map = menuItemsMap.FirstOrDefault(x => x.MenuItemId == itemSetting.MenuItemId);
                    
                    // All three conditions must hold. A setting stored with IsVisible false stays
                    // hidden even when its feature is allowed, until UpdateMenuItemSettings sets
                    // it true.
                    if (map != null && map.IsAllowed && itemSetting.IsVisible)
                    {
                        menuItems.Add(_GetMenuItem(itemSetting, map));
                    }
                }
            }

            return Task.FromResult(menuItems);
        }

        /// <summary>
        /// Convenience overload that supplies the built-in map for the group.
        /// MyTaskToolbarMenuGroup has no built-in map and throws NotImplementedException, so
        /// callers must use the two-argument overload for it. A value outside the switch cases
        /// throws UnexpectedEnumValueException from HasDefaultMenuItemsMap before any map is built.
        /// </summary>
        public async Task<List<MenuItem>> GetMenuItemsAsync(MenuGroup menuGroup)
        {
            if (!HasDefaultMenuItemsMap(menuGroup))
            {
                throw new NotImplementedException($"You have to specify Menu item map for {menuGroup}");
            }

            // GetMenuItemsMap builds a fresh list on every call, so feature checks are
            // re-evaluated each time menu items are requested.
            var menuItems = await GetMenuItemsAsync(menuGroup, GetMenuItemsMap(menuGroup));
            return menuItems;
        }
        
        /// <summary>
        /// Chooses the map builder per group. The cases must stay in step with
        /// HasDefaultMenuItemsMap: MyTaskToolbarMenuGroup returns null here and false there, and an
        /// unlisted value throws in both.
        /// </summary>
        public List<MenuItemMap> GetMenuItemsMap(MenuGroup menuGroup)
        {
            switch (menuGroup)
            {
                case MenuGroup.MainPageMenuGroup:
                    return _GetMainGroupMenuItemMapping();
                case MenuGroup.HomePageMenuGroup:
                    return _GetHomeGroupMenuItemMapping();
                case MenuGroup.AttendancePageMenuGroup:
                    return _GetAttendanceGroupMenuItemMapping();
                case MenuGroup.CommunicationPageMenuGroup:
                    return _GetCommunicationGroupMenuItemMapping();
                case MenuGroup.MyTaskToolbarMenuGroup:
                    return null;
                default:
                    throw new UnexpectedEnumValueException<MenuGroup>(menuGroup);
            }
        }

        /// <summary>
        /// Reports whether GetMenuItemsMap yields a non-null map for the group; the single-argument
        /// GetMenuItemsAsync uses it as its guard.
        /// </summary>
        public bool HasDefaultMenuItemsMap(MenuGroup menuGroup)
        {
            switch (menuGroup)
            {
                case MenuGroup.MainPageMenuGroup:
                case MenuGroup.HomePageMenuGroup:
                case MenuGroup.CommunicationPageMenuGroup:
                case MenuGroup.AttendancePageMenuGroup:
                    return true;
                case MenuGroup.MyTaskToolbarMenuGroup:
                    return false;
                default:
                    throw new UnexpectedEnumValueException<MenuGroup>(menuGroup);
            }
        }

        /// <summary>
        /// Builds the navigation map for every main-page item, each with its destination page name
        /// and an IsAllowed flag taken from the local environment features. Planning, projects and
        /// time are read once into locals; assistants, the info page and the load-test page are
        /// queried inline per entry. Example: with only CallarelProjects allowed, MyTasks and
        /// Contacts are allowed, while stock lists, communication, service requests and activities
        /// are not.
        /// </summary>
        private List<MenuItemMap> _GetMainGroupMenuItemMapping()
        {
            var isPlanningAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelPlanning);
            var isProjectsAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelProjects);
            var isTimeAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelTime);

            return new List<MenuItemMap>
            {
                new MenuItemMap
                {
                    // Allowed when either planning or projects is enabled; Contacts below uses the
                    // same rule.
                    MenuItemId = MyTasksMenuItemId,
                    Destination = "MyTaskListPage",
                    IsAllowed = isPlanningAllowed || isProjectsAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = AssistantTasksMenuItemId,
                    Destination = "AssistantTaskListPage",
                    IsAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelAssistants)
                },
                new MenuItemMap
                {
                    MenuItemId = StockListMenuItemId,
                    Destination = "StockListPage",
                    IsAllowed = isPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = ActualStockListMenuItemId,
                    Destination = "ActualStockListPage",
                    IsAllowed = isPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = CommunicationMenuItemId,
                    Destination = "CommunicationPage",
                    IsAllowed = isPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    Destination = "ServiceRequestListPage",
                    IsAllowed = isPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = ActivityMenuItemId,
                    Destination = "ActivityListPage",
                    IsAllowed = isPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = AttendanceMenuItemId,
                    Destination = "AttendanceHubPage",
                    IsAllowed = isTimeAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    Destination = "TimeTrackingPage",
                    IsAllowed = isTimeAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = VacationMenuItemId,
                    Destination = "VacationListPage",
                    IsAllowed = isTimeAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = ContactsMenuItemId,
                    Destination = "ContactListPage",
                    IsAllowed = isPlanningAllowed || isProjectsAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = SettingsMenuItemId,
                    Destination = NavigationConstants.SettingsPage,
                    IsAllowed = true
                },
                new MenuItemMap
                {
                    MenuItemId = AboutMenuItemId,
                    Destination = "AboutPage",
                    IsAllowed = true
                },
                new MenuItemMap
                {
                    MenuItemId = InfoMenuItemId,
                    Destination = "InfoTabbedPage",
                    IsAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.InfoPage)
                },
                new MenuItemMap
                {
                    MenuItemId = TestUIMenuItemId,
                    Destination = "TestUIPage",
                    IsAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.InfoPage)
                },
                new MenuItemMap
                {
                    MenuItemId = LoadTestMenuItemId,
                    Destination = "TestPage",
                    IsAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.LoadTestPage)
                }
            };
        }

        /// <summary>
        /// The home group reuses the main map. Home settings contain no Info, TestUI, LoadTest or
        /// About entries, so those map entries never match there and are simply ignored.
        /// </summary>
        private List<MenuItemMap> _GetHomeGroupMenuItemMapping()
        {
            return _GetMainGroupMenuItemMapping();
        }
        
        /// <summary>
        /// Covers only the two items that the attendance group's settings define, both gated by the
        /// time feature.
        /// </summary>
        private List<MenuItemMap> _GetAttendanceGroupMenuItemMapping()
        {
            // Queried here on its own, since this builder does not share the main map's locals.
            var isTimeAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelTime);

            return new List<MenuItemMap>
            {
                new MenuItemMap
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    Destination = "TimeTrackingPage",
                    IsAllowed = isTimeAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = VacationMenuItemId,
                    Destination = "VacationListPage",
                    IsAllowed = isTimeAllowed
                }
            };
        }
        
        /// <summary>
        /// Covers only the service-request and activity items of the communication group, both
        /// gated by the planning feature.
        /// </summary>
        private List<MenuItemMap> _GetCommunicationGroupMenuItemMapping()
        {
            // Read fresh on each call, like the main-map locals, so a feature change shows up on
            // the next lookup.
            var isPlanningAllowed = LocalEnvironmentService.Value.IsAllowedFeature(Features.CallarelPlanning);

            return new List<MenuItemMap>
            {
                new MenuItemMap()
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    Destination = "ServiceRequestListPage",
                    IsAllowed = isPlanningAllowed
                },
                new MenuItemMap()
                {
                    MenuItemId = ActivityMenuItemId,
                    Destination = "ActivityListPage",
                    IsAllowed = isPlanningAllowed
                }
            };
        }

        /// <summary>
        /// Fills the stored settings with the built-in defaults; must be called before the read
        /// methods return anything.
        /// </summary>
        public Task InitAsync()
        {
            _SetMockMenuItems();
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the defaults with fresh objects, discarding any visibility or order changes
        /// made through UpdateMenuItemSettings.
        /// </summary>
        public Task ResetAsync()
        {
            _SetMockMenuItems();
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Copies IsVisible and Order from each config onto the stored setting with the same
        /// composite Id. Configs whose Id matches nothing are skipped, and an empty config list or
        /// uninitialised store makes this a no-op. Example: a config with Id
        /// "ContactsMenuItem_HomePageMenuGroup" and IsVisible true makes Contacts appear in the
        /// next home-group GetMenuItemsAsync if its map entry is allowed.
        /// </summary>
        public Task UpdateMenuItemSettings(ICollection<MenuItemConfig> menuItemConfigs)
        {
            if (menuItemConfigs.IsNullOrEmpty())
            {
                return Task.CompletedTask;
            }

            if (_menuSettings.IsNullOrEmpty())
            {
                return Task.CompletedTask;
            }

            foreach (var itemConfig in menuItemConfigs)
            {
                // Ids are unique per group, since each is the item id joined with its group name,
                // so FirstOrDefault finds at most the one intended setting.
                var item = _menuSettings.FirstOrDefault(t => t.Id == itemConfig.Id);
                if (item != null)
                {
                    item.IsVisible = itemConfig.IsVisible;
                    // Changing Order changes the sort in later GetMenuItemsAsync calls; it does
                    // not reorder the stored list, so GetMenuItemConfigs still returns list order.
                    item.Order = itemConfig.Order;
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Merges display data from the setting with navigation data from the map. Id, Order and
        /// visibility are not carried over. The maps built in this class set no Command, so it
        /// holds whatever MenuItemMap has by default.
        /// </summary>
        private MenuItem _GetMenuItem(MenuItemSetting menuItemSetting, MenuItemMap menuItemMap)
        {
            var menuItem = new MenuItem
            {
                Title = Localizer.GetText(menuItemSetting.TitleResxCode),
                IconFont = menuItemSetting.IconFont,
                IconFontFamily = IconHelper.GetPlatformFontFamily(menuItemSetting.IconFontFamily),
                DestinationPageName = menuItemMap.Destination,
                Command = menuItemMap.Command
            };

            return menuItem;
        }
        /// <summary>
        /// Builds the composite key used by GetMenuItemConfigs and UpdateMenuItemSettings. Example:
        /// MenuItemId "MyTasksMenuItem" in HomePageMenuGroup gives
        /// "MyTasksMenuItem_HomePageMenuGroup", since enum ToString yields the member name. The
        /// same item id can therefore appear in several groups without a key clash.
        /// </summary>
        private string _GetMenuItemSettingId(MenuItemSetting menuItemSetting)
        {
            return menuItemSetting.MenuItemId + "_" + menuItemSetting.MenuGroup.ToString();
        }
        
        /// <summary>
        /// Default settings for the main page. Orders leave gaps (0, 1, 10, 15, 20 and so on) so
        /// other entries can be placed between them. Service requests, activities, time tracking
        /// and vacation start hidden.
        /// </summary>
        private List<MenuItemSetting> _GetMainMenuItemsSettings()
        {
            var mainMenu = new List<MenuItemSetting>
            {
                new MenuItemSetting()
                {
                    MenuItemId = MyTasksMenuItemId,
                    TitleResxCode = "Mnu_MyTasks",
                    IconFont = "\uE877",
                    Order = 0
                },
                new MenuItemSetting()
                {
                    MenuItemId = AssistantTasksMenuItemId,
                    TitleResxCode = "Mnu_AssistantTasks",
                    IconFont = "\uE174",
                    Order = 1
                },
                new MenuItemSetting()
                {
                    MenuItemId = StockListMenuItemId,
                    TitleResxCode = "Mnu_Stocklist",
                    IconFont = "\uE1DB",
                    Order = 10
                },
                new MenuItemSetting()
                {
                    MenuItemId = ActualStockListMenuItemId,
                    TitleResxCode = "Mnu_ActualStocklist",
                    IconFont = "\uE8D1",
                    Order = 15
                },
                new MenuItemSetting()
                {
                    MenuItemId = CommunicationMenuItemId,
                    TitleResxCode = "Mnu_Communication",
                    IconFont = "\uE91F",
                    Order = 20
                },
                new MenuItemSetting()
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    TitleResxCode = "Act_ServiceRequest",
                    IconFont = "\uE869",
                    Order = 30,
                    IsVisible = false
                },
                new MenuItemSetting()
                {
                    MenuItemId = ActivityMenuItemId,
                    TitleResxCode = "Mnu_Activities",
                    IconFont = "\uE886",
                    Order = 40,
                    IsVisible = false
                },
                new MenuItemSetting()
                {
                    MenuItemId = AttendanceMenuItemId,
                    TitleResxCode = "Mnu_Attendance",
                    IconFont = "\uE536",
                    Order = 50
                },
                new MenuItemSetting()
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    TitleResxCode = "Mnu_TimeTracking",
                    IconFont = "\uE192",
                    Order = 60,
                    IsVisible = false
                },
                new MenuItemSetting()
                {
                    MenuItemId = VacationMenuItemId,
                    TitleResxCode = "Mnu_VacationRequests",
                    IconFont = "\uEB3E",
                    Order = 70,
                    IsVisible = false
                },
                new MenuItemSetting()
                {
                    MenuItemId = ContactsMenuItemId,
                    TitleResxCode = "Mnu_Contacts",
                    IconFont = "\uE7FB",
                    Order = 80
                },
                new MenuItemSetting()
                {
                    MenuItemId = SettingsMenuItemId,
                    TitleResxCode = "Mnu_Settings",
                    IconFont = "\uE8B8",
                    Order = 90
                },
                new MenuItemSetting()
                {
                    MenuItemId = AboutMenuItemId,
                    TitleResxCode = "Mnu_About",
                    IconFont = "\uE88F",
                    Order = 100
                }
            };

            // Group, font family and Id are stamped after construction, and Id must come last
            // because it embeds the group.
            foreach (var t in mainMenu)
            {
                t.MenuGroup = MenuGroup.MainPageMenuGroup;
                t.IconFontFamily = FontFamily.Material;
                t.Id = _GetMenuItemSettingId(t);
            }

            return mainMenu;
        }

        /// <summary>
        /// These entries also join MainPageMenuGroup, with Orders 300 to 320 so they sort after
        /// every regular main item. Whether they show depends on the InfoPage and LoadTestPage
        /// features in the main map.
        /// </summary>
        private List<MenuItemSetting> _GetInternalMenuItemsSettings()
        {
            var internalMenu = new List<MenuItemSetting>()
            {
                new MenuItemSetting()
                {
                    MenuItemId = InfoMenuItemId,
                    TitleResxCode = "Mnu_Info",
                    IconFont = "\uE39E",
                    Order = 300
                },
                new MenuItemSetting()
                {
                    MenuItemId = TestUIMenuItemId,
                    TitleResxCode = "Mnu_TestUI",
                    IconFont = "\uE9EF",
                    Order = 310
                },
                new MenuItemSetting()
                {
                    MenuItemId = LoadTestMenuItemId,
                    TitleResxCode = "Mnu_Test",
                    IconFont = "\uE868",
                    Order = 320
                },
            };
            
            foreach (var t in internalMenu)
            {
                // Sharing the main group means these settings are filtered and sorted together
                // with _GetMainMenuItemsSettings output.
                t.MenuGroup = MenuGroup.MainPageMenuGroup;
                t.IconFontFamily = FontFamily.Material;
                t.Id = _GetMenuItemSettingId(t);
            }

            return internalMenu;
        }
        
        /// <summary>
        /// Mirrors the main settings but for HomePageMenuGroup, without About. Contacts is hidden
        /// here though visible in the main group. These are the only settings exposed through
        /// GetMenuItemConfigs.
        /// </summary>
        private List<MenuItemSetting> _GetHomeMenuItemsSettings()
        {
            var homeMenu = new List<MenuItemSetting>
            {
                new MenuItemSetting()
                {
                    MenuItemId = MyTasksMenuItemId,
                    TitleResxCode = "Mnu_MyTasks",
                    IconFont = "\uE877",
                    Order = 0
                },
                new MenuItemSetting()
                {
                    MenuItemId = AssistantTasksMenuItemId,
                    TitleResxCode = "Mnu_AssistantTasks",
                    IconFont = "\uE174",
                    Order = 1
                },
                new MenuItemSetting()
                {
                    MenuItemId = StockListMenuItemId,
                    TitleResxCode = "Mnu_Stocklist",
                    IconFont = "\uE1DB",
                    Order = 10
                },
                new MenuItemSetting()
                {
                    MenuItemId = ActualStockListMenuItemId,
                    TitleResxCode = "Mnu_ActualStocklist",
                    IconFont = "\uE8D1",
                    Order = 15
                },
                new MenuItemSetting()
                {
                    MenuItemId = CommunicationMenuItemId,
                    TitleResxCode = "Mnu_Communication",
                    IconFont = "\uE91F",
                    Order = 20
                },
                new MenuItemSetting()
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    TitleResxCode = "Act_ServiceRequest",
                    IconFont = "\uE869",
                    IsVisible = false,
                    Order = 30
                },
                new MenuItemSetting()
                {
                    MenuItemId = ActivityMenuItemId,
                    TitleResxCode = "Mnu_Activities",
                    IconFont = "\uE886",
                    IsVisible = false,
                    Order = 40
                },
                new MenuItemSetting()
                {
                    MenuItemId = AttendanceMenuItemId,
                    TitleResxCode = "Mnu_Attendance",
                    IconFont = "\uE536",
                    Order = 50
                },
                new MenuItemSetting()
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    TitleResxCode = "Mnu_TimeTracking",
                    IconFont = "\uE192",
                    IsVisible = false,
                    Order = 60
                },
                new MenuItemSetting()
                {
                    MenuItemId = VacationMenuItemId,
                    TitleResxCode = "Mnu_VacationRequests",
                    IconFont = "\uEB3E",
                    IsVisible = false,
                    Order = 70
                },
                new MenuItemSetting()
                {
                    MenuItemId = ContactsMenuItemId,
                    TitleResxCode = "Mnu_Contacts",
                    IconFont = "\uE7FB",
                    IsVisible = false,
                    Order = 80
                },
                new MenuItemSetting()
                {
                    MenuItemId = SettingsMenuItemId,
                    TitleResxCode = "Mnu_Settings",
                    IconFont = "\uE8B8",
                    Order = 90
                }
            };

            foreach (var t in homeMenu)
            {
                // The group set here is what GetMenuItemConfigs filters on and what makes these
                // Ids differ from the main-group copies.
                t.MenuGroup = MenuGroup.HomePageMenuGroup;
                t.IconFontFamily = FontFamily.Material;
                t.Id = _GetMenuItemSettingId(t);
            }

            return homeMenu;
        }
        
        /// <summary>
        /// Defaults for the communication page, restarting Order at 0. Unlike their main-group
        /// counterparts, these two settings are not set to hidden.
        /// </summary>
        private List<MenuItemSetting> _GetCommunicationMenuItemsSettings()
        {
            var homeMenu = new List<MenuItemSetting>
            {
                new MenuItemSetting()
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    TitleResxCode = "Act_ServiceRequest",
                    IconFont = "\uE869",
                    Order = 0
                },
                new MenuItemSetting()
                {
                    MenuItemId = ActivityMenuItemId,
                    TitleResxCode = "Mnu_Activities",
                    IconFont = "\uE886",
                    Order = 10
                }
            };

            foreach (var t in homeMenu)
            {
                t.MenuGroup = MenuGroup.CommunicationPageMenuGroup;
                t.IconFontFamily = FontFamily.Material;
                t.Id = _GetMenuItemSettingId(t);
            }

            return homeMenu;
        }
        
        /// <summary>
        /// Defaults for the attendance page; time tracking and vacation are not set to hidden here,
        /// unlike their main-group copies.
        /// </summary>
        private List<MenuItemSetting> _GetAttendanceMenuItemsSettings()
        {
            var attendanceMenu = new List<MenuItemSetting>
            {
                new MenuItemSetting()
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    TitleResxCode = "Mnu_TimeTracking",
                    IconFont = "\uE192",
                    Order = 0,
                    MenuGroup = MenuGroup.AttendancePageMenuGroup
                },
                new MenuItemSetting()
                {
                    MenuItemId = VacationMenuItemId,
                    TitleResxCode = "Mnu_VacationRequests",
                    IconFont = "\uEB3E",
                    Order = 10,
                    MenuGroup = MenuGroup.AttendancePageMenuGroup
                }
            };

            // The group is assigned in both the initialiser and this loop. Id must be derived
            // after the group is in place.
            foreach (var t in attendanceMenu)
            {
                t.MenuGroup = MenuGroup.AttendancePageMenuGroup;
                t.IconFontFamily = FontFamily.Material;
                t.Id = _GetMenuItemSettingId(t);
            }

            return attendanceMenu;
        }

        /// <summary>
        /// Toolbar actions for a single task. This group has no default map, so its items can only
        /// be produced through the two-argument GetMenuItemsAsync with a caller-supplied map.
        /// </summary>
        private List<MenuItemSetting> _GetMyTaskMenuItemsSettings()
        {
            var homeMenu = new List<MenuItemSetting>
            {
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskCompleteTaskMenuItemId,
                    TitleResxCode = "Btn_CompleteTask",
                    IconFont = "\uE876",
                    Order = 10
                },
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskCreateActivityMenuItemId,
                    TitleResxCode = "Mnu_CreateActivity",
                    IconFont = "\uE886",
                    Order = 20
                },
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskRejectTaskMenuItemId,
                    TitleResxCode = "Mnu_RejectTask",
                    IconFont = "\uE14C",
                    Order = 30
                },
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskRestartTaskMenuItemId,
                    TitleResxCode = "Mnu_RestartTask",
                    IconFont = "\uE042",
                    Order = 40
                },
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskCreateUnplannedTaskMenuItemId,
                    TitleResxCode = "Mnu_CreateUnplannedTask",
                    IconFont = "\uF23A",
                    Order = 50
                },
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskCalendarEventMenuItemId,
                    TitleResxCode = "Mnu_Event",
                    IconFont = "\uE878",
                    Order = 60
                },
                new MenuItemSetting()
                {
                    MenuItemId = MyTaskCreateServiceRequestMenuItemId,
                    TitleResxCode = "Mnu_CreateServiceRequest",
                    IconFont = "\uE869",
                    Order = 70
                }
            };

            foreach (var t in homeMenu)
            {
                t.MenuGroup = MenuGroup.MyTaskToolbarMenuGroup;
                t.IconFontFamily = FontFamily.Material;
                t.Id = _GetMenuItemSettingId(t);
            }

            return homeMenu;
        }
        
        /// <summary>
        /// Assembles the same six lists in the same order as _SetMockMenuItems but returns them
        /// without storing them.
        /// </summary>
        private List<MenuItemSetting> _GetDefaultMenuItemSettings()
        {
            var defaultSettings = new List<MenuItemSetting>();
            
            defaultSettings.AddRange(_GetMainMenuItemsSettings());
            defaultSettings.AddRange(_GetInternalMenuItemsSettings());
            defaultSettings.AddRange(_GetHomeMenuItemsSettings());
            defaultSettings.AddRange(_GetCommunicationMenuItemsSettings());
            defaultSettings.AddRange(_GetAttendanceMenuItemsSettings());
            defaultSettings.AddRange(_GetMyTaskMenuItemsSettings());

            return defaultSettings;
        }

        /// <summary>
        /// Replaces _menuSettings with a new list rather than clearing it, so every call produces
        /// new MenuItemSetting instances. Each builder creates its own objects, which keeps
        /// settings that share a MenuItemId in different groups independent when
        /// UpdateMenuItemSettings changes one.
        /// </summary>
        private void _SetMockMenuItems()
        {
            _menuSettings = new List<MenuItemSetting>();

            // Main and internal settings both carry MainPageMenuGroup. They are combined here and
            // sorted together later by Order.
            _menuSettings.AddRange(_GetMainMenuItemsSettings());
            _menuSettings.AddRange(_GetInternalMenuItemsSettings());
            _menuSettings.AddRange(_GetHomeMenuItemsSettings());
            _menuSettings.AddRange(_GetCommunicationMenuItemsSettings());
            _menuSettings.AddRange(_GetAttendanceMenuItemsSettings());
            _menuSettings.AddRange(_GetMyTaskMenuItemsSettings());
        }
    }
}
