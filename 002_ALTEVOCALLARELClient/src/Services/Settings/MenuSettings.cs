/*
 * Keeps per-group menu item settings (visibility, order, title resource key, icon) in the local
 * data store and turns them into navigation menu items. InitAsync seeds defaults built in code,
 * with the main and home lists first filtered by app settings, and inserts only rows whose
 * composite Id of item id and group is not stored yet; ResetAsync deletes all rows, reseeds, then
 * publishes MenuSettingsChangedEvent. Reading joins the stored rows of a group to a map, rebuilt
 * on each call from the current features, that supplies destination and permission:
 * GetMenuItemsAsync needs a row that is allowed and visible, GetAllowedMenuItemsAsync only an
 * allowed one. GetMenuItemConfigs gives editable main and home entries after app-setting and
 * feature filtering, and UpdateMenuItemSettings writes edited visibility and order back by Id.
 * Failed reads of the store are swallowed and yield empty results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    /// <summary>
    /// Uses the app settings provider and event aggregator through the BaseSettings members
    /// AppSettingsProvider and EventAggr, which the constructor hands to the base.
    /// </summary>
    public class MenuSettings : BaseSettings, IMenuSettings
    {
        #region Properties

        /// <summary>
        /// Menu item rows are read and written through DataContext.MenuItemSetting; every read in
        /// this class fetches all rows and filters them in memory.
        /// </summary>
        private IAppDataContext DataContext { get; }
        private ILocalizer Localizer { get; }
        /// <summary>
        /// Answers the feature checks; the map builders ask it again on every call, so a map
        /// reflects the features at the moment it is built.
        /// </summary>
        private ILocalEnvironmentService LocalEnvironmentService { get; }

        /// <summary>
        /// These ids are the bare item ids shared across groups; stored rows carry them as
        /// MenuItemId and get a per-group Id from _GetMenuItemSettingId.
        /// </summary>
        public string MyTasksMenuItemId => _MyTasksMenuItemId;

        public string AssistantTasksMenuItemId => _AssistantTasksMenuItemId;

        public string StockListMenuItemId => _StockListMenuItemId;

        public string ActualStockListMenuItemId => _ActualStockListMenuItemId;

        public string CommunicationMenuItemId => _CommunicationMenuItemId;

        public string ServiceRequestMenuItemId => _ServiceRequestMenuItemId;

        public string ActivityMenuItemId => _ActivityMenuItemId;

        public string AttendanceMenuItemId => _AttendanceMenuItemId;

        public string TimeTrackingMenuItemId => _TimeTrackingMenuItemId;

        public string VacationMenuItemId => _VacationMenuItemId;

        public string ContactsMenuItemId => _ContactsMenuItemId;

        public string SystemsMenuItemId => _SystemsMenuItemId;

        public string SettingsMenuItemId => _SettingsMenuItemId;

        public string AboutMenuItemId => _AboutMenuItemId;

        public string InfoMenuItemId => _InfoMenuItemId;

        public string TestUIMenuItemId => _TestUIMenuItemId;

        public string LoadTestMenuItemId => _LoadTestMenuItemId;

        /// <summary>
        /// The MyTask ids belong only to MyTaskToolbarMenuGroup, which has no built-in map, so they
        /// reach a menu only through the overload that takes a caller-supplied map.
        /// </summary>
        public string MyTaskCompleteTaskMenuItemId => _MyTaskCompleteTaskMenuItemId;

        public string MyTaskCreateActivityMenuItemId => _MyTaskCreateActivityMenuItemId;

        public string MyTaskRejectTaskMenuItemId => _MyTaskRejectTaskMenuItemId;

        public string MyTaskRestartTaskMenuItemId => _MyTaskRestartTaskMenuItemId;

        public string MyTaskCreateUnplannedTaskMenuItemId => _MyTaskCreateUnplannedTaskMenuItemId;
        
        public string MyTaskCalendarEventMenuItemId=> _MyTaskCalendarEventMenuItemId;
        
        public string MyTaskCreateServiceRequestMenuItemId=> _MyTaskCreateServiceRequestMenuItemId;

        /// <summary>
        /// These strings are the values compared against MenuItemMap.MenuItemId and against
        /// app-setting select values in _ApplyAppSettings, so changing one changes which stored
        /// rows, map entries and app-setting entries line up; rows already stored under the old
        /// value would no longer match any map entry and would be skipped.
        /// </summary>
        private string _MyTasksMenuItemId = "MyTasksMenuItem";
        private string _AssistantTasksMenuItemId = "AssistantTasksMenuItem";
        private string _StockListMenuItemId = "StockListMenuItem";
        private string _ActualStockListMenuItemId = "ActualStockListMenuItem";
        private string _CommunicationMenuItemId = "CommunicationMenuItem";
        private string _ServiceRequestMenuItemId = "ServiceRequestMenuItem";
        private string _ActivityMenuItemId = "ActivityMenuItem";
        private string _AttendanceMenuItemId = "AttendanceMenuItem";
        private string _TimeTrackingMenuItemId = "TimeTrackingMenuItem";
        private string _VacationMenuItemId = "VacationMenuItem";
        private string _ContactsMenuItemId = "ContactsMenuItem";
        private string _SystemsMenuItemId = "SystemsMenuItem";
        private string _SettingsMenuItemId = "SettingsMenuItem";
        private string _AboutMenuItemId = "AboutMenuItem";
        private string _InfoMenuItemId = "InfoMenuItem";
        private string _TestUIMenuItemId = "TestUIMenuItem";
        private string _LoadTestMenuItemId = "LoadTestMenuItem";
        private string _MyTaskCompleteTaskMenuItemId = "MyTaskCompleteTaskMenuItem";
        private string _MyTaskCreateActivityMenuItemId = "MyTaskCreateActivityMenuItem";
        private string _MyTaskRejectTaskMenuItemId = "MyTaskRejectTaskMenuItem";
        private string _MyTaskRestartTaskMenuItemId = "MyTaskRestartTaskMenuItem";
        private string _MyTaskCreateUnplannedTaskMenuItemId = "MyTaskCreateUnplannedTaskMenuItem";
        private string _MyTaskCalendarEventMenuItemId = "MyTaskCalendarEventMenuItem";
        private string _MyTaskCreateServiceRequestMenuItemId = "MyTaskCreateServiceRequestMenuItem";
        
        #endregion

        #region Constructors

        /// <summary>
        /// Only the data context, localizer and environment service are kept here; the lazy app
        /// settings provider and the event aggregator go to BaseSettings.
        /// </summary>
        public MenuSettings(IAppDataContext dataContext,
            ILocalizer localizer,
            ILocalEnvironmentService localEnvironmentService,
            Lazy<IAppSettingsProvider> appSettingsProvider,
            IEventAggregator eventAggregator)
            : base(eventAggregator, appSettingsProvider)
        {
            DataContext = dataContext.NotNull();
            Localizer = localizer.NotNull();
            LocalEnvironmentService = localEnvironmentService.NotNull();
        }

        #endregion

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override async Task InitAsync()
        {
            // Seeding is additive: existing rows, including any user changes to visibility and
            // order, are left as they are, and only defaults whose composite Id is absent get
            // inserted. Example: if ContactsMenuItem_HomePageMenuGroup is already stored, its
            // default is skipped even when the default differs.
            var currentItems = await DataContext.MenuItemSetting.GetAllAsync();
            // The defaults are rebuilt on each call, so they already reflect the current app
            // settings for the main and home groups; a default removed by app settings is not
            // inserted, but a row stored earlier is not deleted either.
            var missingItems = _GetDefaultMenuItemSettings().Where(d => currentItems.FirstOrDefault(t => t.Id == d.Id) == null).ToList();
            // Insertion is skipped when nothing is missing, so repeating InitAsync after the first
            // successful seed does no writes.
            if (missingItems.Any())
            {
                await DataContext.MenuItemSetting.InsertAllAsync(missingItems);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public override async Task ResetAsync()
        {
            // Order matters: rows are deleted before InitAsync so that every default counts as
            // missing and is inserted afresh, discarding user visibility and order; the event is
            // published last so subscribers reload only after the new rows exist.
            await DataContext.MenuItemSetting.DeleteAllAsync();
            await InitAsync();
            EventAggr.GetEvent<MenuSettingsChangedEvent>().Publish();
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public async Task<List<MenuItem>> GetMenuItemsAsync(MenuGroup menuGroup)
        {
            // MyTaskToolbarMenuGroup has no built-in map and ends here with
            // NotImplementedException; a value outside the handled cases makes
            // HasDefaultMenuItemsMap throw UnexpectedEnumValueException before this point.
            if (!HasDefaultMenuItemsMap(menuGroup))
            {
                throw new NotImplementedException($"You have to specify Menu item map for {menuGroup}");
            }
            return await GetMenuItemsAsync(menuGroup, GetMenuItemsMap(menuGroup));
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public async Task<List<MenuItem>> GetMenuItemsAsync(MenuGroup menuGroup, List<MenuItemMap> menuItemsMap)
        {
            // Builds the displayed menu of one group: the stored rows of that group in ascending
            // Order, each joined to the map entry with the same MenuItemId.
            var results = new List<MenuItem>();
            ICollection<MenuItemSetting> items = null;
            try
            {
                // A failing read is swallowed and leaves items null, so the method returns an
                // empty list instead of throwing.
                items = await DataContext.MenuItemSetting.GetAllAsync();
            }
            catch (Exception)
            {
                /*ignored*/
            }

            // Items are produced only when both the stored rows and the map have entries.
            if (!items.IsNullOrEmpty() && !menuItemsMap.IsNullOrEmpty())
            {
                // ToList materializes the filtered and sorted rows before the loop; rows with
                // equal Order keep their stored sequence because OrderBy is stable.
                foreach (var itemSetting in items.Where(t => t.MenuGroup == menuGroup).OrderBy(x => x.Order).ToList())
                {
                    var map = menuItemsMap.FirstOrDefault(x => x.MenuItemId == itemSetting.MenuItemId);
                    // Stored rows without a map entry, such as items the current map no longer
                    // lists, are dropped silently.
                    if (map == null) continue;
                    // An item appears only when the map allows it for the current features and the
                    // stored row marks it visible; for example a home row for VacationMenuItem is
                    // seeded with IsVisible false unless app settings override it, so it stays
                    // hidden even with CallarelTime allowed.
                    if(map.IsAllowed && itemSetting.IsVisible)
                        results.Add(_GetMenuItem(itemSetting, map));
                }
            }

            return results;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public async Task<List<MenuItem>> GetAllowedMenuItemsAsync(MenuGroup menuGroup)
        {
            // Same guard as GetMenuItemsAsync; this path differs only in ignoring the stored
            // IsVisible flag, which lets _ApplyFeatures ask which items the features permit
            // regardless of what the user has hidden.
            if (!HasDefaultMenuItemsMap(menuGroup))
            {
                throw new NotImplementedException($"You have to specify Menu item map for {menuGroup}");
            }
            return await GetAllowedMenuItemsAsync(menuGroup, GetMenuItemsMap(menuGroup));
        }

        /// <summary>
        /// Private twin of the public GetMenuItemsAsync overload; read errors are swallowed the
        /// same way, so an unreadable store yields an empty list, and _ApplyFeatures then treats
        /// every item of the group as not allowed.
        /// </summary>
        private async Task<List<MenuItem>> GetAllowedMenuItemsAsync(MenuGroup menuGroup, List<MenuItemMap> menuItemsMap)
        {
            var results = new List<MenuItem>();
            ICollection<MenuItemSetting> items = null;
            try
            {
                items = await DataContext.MenuItemSetting.GetAllAsync();
            }
            catch (Exception)
            {
                /*ignored*/
            }

            if (!items.IsNullOrEmpty() && !menuItemsMap.IsNullOrEmpty())
            {
                foreach (var itemSetting in items.Where(t => t.MenuGroup == menuGroup).OrderBy(x => x.Order).ToList())
                {
                    var map = menuItemsMap.FirstOrDefault(x => x.MenuItemId == itemSetting.MenuItemId);
                    // Visibility is not checked here, so hidden items are still returned when the
                    // map allows them.
                    if (map == null || map.IsAllowed == false) continue;
                    results.Add(_GetMenuItem(itemSetting, map));
                }
            }

            return results;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public List<MenuItemMap> GetMenuItemsMap(MenuGroup menuGroup)
        {
            // Must agree with HasDefaultMenuItemsMap: groups answered true there get a map here,
            // while MyTaskToolbarMenuGroup, answered false there, gets null here.
            switch (menuGroup)
            {
                case MenuGroup.MainPageMenuGroup:
                    return _GetMainGroupMenuItemMapping();
                case MenuGroup.HomePageMenuGroup:
                    // Home uses the main map, so both groups share the same destinations and
                    // feature gates.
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
        /// <inheritdoc />
        /// </summary>
        public async Task<List<MenuItemConfig>> GetMenuItemConfigs()
        {
            // Returns the user-editable configs for the main and home menus after dropping items
            // that the app settings or the current features exclude.
            List<MenuItemSetting> items = null;
            try
            {
                var settings = await DataContext.MenuItemSetting.GetAllAsync();
                // The cast requires the store to return a List, because the steps below remove
                // rows from it in place; any failure here, including a failed cast, is swallowed
                // and leaves items null, giving an empty result.
                items = (List<MenuItemSetting>)settings;
            }
            catch (Exception)
            {
                /*ignored*/
            }

            var results = new List<MenuItemConfig>();
            
            if (!items.IsNullOrEmpty())
            {
                // Every MenuGroup value is processed, not just the two returned below; filtering
                // the other groups has no effect on the result because their rows are never
                // converted.
                foreach (MenuGroup group in Enum.GetValues(typeof(MenuGroup)))
                {
                    // overwriteUsersChanges is false so stored visibility and order survive; only
                    // rows the app setting disables or does not list are dropped, and groups
                    // without an app setting are left untouched.
                    _ApplyAppSettings(items, group, false);
                    // Feature filtering runs after the app-settings pass and removes rows whose
                    // item the current features do not allow; for MyTaskToolbarMenuGroup the call
                    // throws inside _ApplyFeatures and is swallowed, so its rows are kept.
                    await _ApplyFeatures(items, group);
                }
                
                
                // Only main and home rows become configs; each config carries the stored composite
                // Id, which UpdateMenuItemSettings later matches against.
                foreach (var item in items.Where(t=>t.MenuGroup==MenuGroup.HomePageMenuGroup||t.MenuGroup==MenuGroup.MainPageMenuGroup))
                {
                    results.Add(new MenuItemConfig()
                    {
                        Id = item.Id,
                        Title = Localizer.GetText(item.TitleResxCode),
                        Icon = item.IconFont,
                        IconFontFamily = IconHelper.GetPlatformFontFamily(item.IconFontFamily),
                        MenuGroup = item.MenuGroup,
                        Order = item.Order,
                        IsVisible = item.IsVisible,
                    });
                }
            }

            // Sorted by group enum value and then Order; Order values are not renumbered, so gaps
            // such as 0, 1, 10, 15 remain.
            return results.OrderBy(t => t.MenuGroup)
                .ThenBy(x => x.Order).ToList();
        }

        /// <summary>
        /// Removes, from the in-memory list only, rows of the group whose MenuItemId is not among
        /// the allowed items; the database is not changed.
        /// </summary>
        private async Task _ApplyFeatures(List<MenuItemSetting> settingItems, MenuGroup menuGroup)
        {
            List<MenuItem> availableMenuItems;
            // A throw from GetAllowedMenuItemsAsync, such as NotImplementedException for a group
            // without a built-in map, happens before any removal, so the catch leaves settingItems
            // as it was.
            try
            {
                // The allowed set comes from a fresh read of all stored rows joined to the group
                // map, not from settingItems, so it ignores removals already made by
                // _ApplyAppSettings; it is compared by MenuItem.Id, which _GetMenuItem fills with
                // the bare MenuItemId.
                availableMenuItems = await GetAllowedMenuItemsAsync(menuGroup);
                // Settings items which are not in available menu items should be removed
                var toRemove = new List<MenuItemSetting>();
                // ToList snapshots the group rows so settingItems is not being enumerated when it
                // is changed afterwards.
                foreach (var settingItem in settingItems.Where(x=>x.MenuGroup==menuGroup).ToList())
                {
                    if (availableMenuItems.Any(x => x.Id == settingItem.MenuItemId) == false)
                    {
                        toRemove.Add(settingItem);
                    }
                }

                // toRemove holds the same instances taken from settingItems, so each of them is
                // found and removed.
                settingItems.RemoveAll(x=> toRemove.Contains(x));
            }
            catch (Exception)
            {
                /*ignored*/
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public async Task UpdateMenuItemSettings(ICollection<MenuItemConfig> menuItemConfigs)
        {
            // Writes the user's visibility and order edits back to the stored rows; null or empty
            // input, and a store that cannot be read or holds no rows, both return without
            // writing.
            if (menuItemConfigs.IsNullOrEmpty()) return;
            ICollection<MenuItemSetting> menuSettings = null;
            try
            {
                menuSettings = await DataContext.MenuItemSetting.GetAllAsync();
            }
            catch (Exception)
            {
                /*ignored*/
            }

            if (menuSettings.IsNullOrEmpty()) return;

            foreach (var config in menuItemConfigs)
            {
                // Matching is by the composite stored Id, e.g. ContactsMenuItem_HomePageMenuGroup,
                // so the same item is configured separately per group; configs without a stored
                // row are skipped.
                var dbItem = menuSettings.FirstOrDefault(t => t.Id == config.Id);
                if (dbItem == null) continue;
                dbItem.IsVisible = config.IsVisible;
                dbItem.Order = config.Order;
                // Each changed row is written with its own UpdateAsync call in input order; an
                // exception here is not caught and stops the remaining updates.
                await DataContext.MenuItemSetting.UpdateAsync(dbItem);
            }
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        public bool HasDefaultMenuItemsMap(MenuGroup menuGroup)
        {
            // Every group answered true here has a map in GetMenuItemsMap, and the public reading
            // methods check this first so they never pass a null map on.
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

        private List<MenuItemMap> _GetMainGroupMenuItemMapping()
        {
            // Each flag is read once per map build and shared by the entries below; MyTasks,
            // Contacts and Systems need CallarelPlanning or CallarelProjects, while stock,
            // communication, service request and activity need CallarelPlanning.
            var isCallarelPlanningAllowed = LocalEnvironmentService.IsAllowedFeature(Features.CallarelPlanning);
            var isCallarelProjectsAllowed = LocalEnvironmentService.IsAllowedFeature(Features.CallarelProjects);
            var isCallarelTimeAllowed = LocalEnvironmentService.IsAllowedFeature(Features.CallarelTime);
            var isCallarelAssistantsAllowed = LocalEnvironmentService.IsAllowedFeature(Features.CallarelAssistants);

            return new List<MenuItemMap>
            {
                new MenuItemMap
                {
                    // Settings and About are always allowed; Info and TestUI both depend on
                    // Features.InfoPage, and LoadTest on Features.LoadTestPage. A stored row whose
                    // MenuItemId is missing from this list never reaches the menu.
                    MenuItemId = MyTasksMenuItemId,
                    Destination = NavigationConstants.MyTaskListPage,
                    IsAllowed = isCallarelPlanningAllowed || isCallarelProjectsAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = AssistantTasksMenuItemId,
                    Destination = NavigationConstants.AssistantTaskListPage,
                    IsAllowed = isCallarelAssistantsAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = StockListMenuItemId,
                    Destination = NavigationConstants.StockListPage,
                    IsAllowed = isCallarelPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = ActualStockListMenuItemId,
                    Destination = NavigationConstants.ActualStockListPage,
                    IsAllowed = isCallarelPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = CommunicationMenuItemId,
                    Destination = NavigationConstants.CommunicationPage,
                    IsAllowed = isCallarelPlanningAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    Destination = NavigationConstants.ServiceRequestListPage,
                    IsAllowed = isCallarelPlanningAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = ActivityMenuItemId,
                    Destination = NavigationConstants.ActivityListPage,
                    IsAllowed = isCallarelPlanningAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = AttendanceMenuItemId,
                    Destination = NavigationConstants.Attendance,
                    IsAllowed = isCallarelTimeAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    Destination = NavigationConstants.TimeTracking,
                    IsAllowed = isCallarelTimeAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = VacationMenuItemId,
                    Destination = NavigationConstants.VacationListPage,
                    IsAllowed = isCallarelTimeAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = ContactsMenuItemId,
                    Destination = NavigationConstants.ContactListPage,
                    IsAllowed = isCallarelPlanningAllowed||isCallarelProjectsAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = SystemsMenuItemId,
                    Destination = NavigationConstants.ServiceSystemListPage,
                    IsAllowed = isCallarelPlanningAllowed||isCallarelProjectsAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = SettingsMenuItemId,
                    Destination = NavigationConstants.SettingsPage,
                    IsAllowed = true,
                },
                new MenuItemMap
                {
                    MenuItemId = AboutMenuItemId,
                    Destination = NavigationConstants.AboutPage,
                    IsAllowed = true,
                },
                new MenuItemMap
                {
                    MenuItemId = InfoMenuItemId,
                    Destination = NavigationConstants.InfoPage,
                    IsAllowed = LocalEnvironmentService.IsAllowedFeature(Features.InfoPage),
                },
                new MenuItemMap
                {
                    MenuItemId = TestUIMenuItemId,
                    Destination = NavigationConstants.TestUIPage,
                    IsAllowed = LocalEnvironmentService.IsAllowedFeature(Features.InfoPage),
                },
                new MenuItemMap
                {
                    MenuItemId = LoadTestMenuItemId,
                    Destination = NavigationConstants.TestPageUri,
                    IsAllowed = LocalEnvironmentService.IsAllowedFeature(Features.LoadTestPage)
                },
            };
        }

        private List<MenuItemMap> _GetHomeGroupMenuItemMapping()
        {
            // Home shares the main map, so home rows are gated exactly like main rows even though
            // the home defaults list a different subset of items.
            return _GetMainGroupMenuItemMapping();
        }

        private List<MenuItemMap> _GetAttendanceGroupMenuItemMapping()
        {
            // The attendance page lists only time tracking and vacation, both gated on
            // CallarelTime.
            var isCallarelTimeAllowed = LocalEnvironmentService.IsAllowedFeature(Features.CallarelTime);
            return new List<MenuItemMap>
            {
                new MenuItemMap
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    Destination = NavigationConstants.TimeTracking,
                    IsAllowed = isCallarelTimeAllowed,
                },
                new MenuItemMap
                {
                    MenuItemId = VacationMenuItemId,
                    Destination = NavigationConstants.VacationListPage,
                    IsAllowed = isCallarelTimeAllowed,
                },
            };
        }

        private List<MenuItemMap> _GetCommunicationGroupMenuItemMapping()
        {
            // Both communication page entries need CallarelPlanning.
            var isCallarelPlanningAllowed = LocalEnvironmentService.IsAllowedFeature(Features.CallarelPlanning);
            return new List<MenuItemMap>
            {
                new MenuItemMap
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    Destination = NavigationConstants.ServiceRequestListPage,
                    IsAllowed = isCallarelPlanningAllowed
                },
                new MenuItemMap
                {
                    MenuItemId = ActivityMenuItemId,
                    Destination = NavigationConstants.ActivityListPage,
                    IsAllowed = isCallarelPlanningAllowed,
                },
            };
        }

        /// <summary>
        /// Builds the stored row key from item id and group name; e.g. VacationMenuItem in
        /// AttendancePageMenuGroup gives VacationMenuItem_AttendancePageMenuGroup. This keeps the
        /// same item in several groups as separate rows and is what InitAsync and
        /// UpdateMenuItemSettings match on.
        /// </summary>
        private string _GetMenuItemSettingId(MenuItemSetting menuItemSetting)
            => menuItemSetting.MenuItemId + "_" + menuItemSetting.MenuGroup;

        /// <summary>
        /// Main defaults: rows that set no IsVisible take MenuItemSetting's default, while service
        /// request, activity, time tracking and vacation start hidden.
        /// </summary>
        private List<MenuItemSetting> _GetMainMenuItemsSettings()
        {
            var results = new List<MenuItemSetting>
            {
                new MenuItemSetting
                {
                    MenuItemId = MyTasksMenuItemId,
                    TitleResxCode = "Mnu_MyTasks",
                    IconFont = "\uE877",
                    Order = 0
                },
                new MenuItemSetting
                {
                    MenuItemId = AssistantTasksMenuItemId,
                    TitleResxCode = "Mnu_AssistantTasks",
                    IconFont = "\uE174",
                    Order = 1
                },
                new MenuItemSetting
                {
                    MenuItemId = StockListMenuItemId,
                    TitleResxCode = "Mnu_Stocklist",
                    IconFont = "\uE1DB",
                    Order = 10
                },
                new MenuItemSetting
                {
                    MenuItemId = ActualStockListMenuItemId,
                    TitleResxCode = "Mnu_ActualStocklist",
                    IconFont = "\uE8D1",
                    Order = 15
                },
                new MenuItemSetting
                {
                    MenuItemId = CommunicationMenuItemId,
                    TitleResxCode = "Mnu_Communication",
                    IconFont = "\uE91F",
                    Order = 20
                },
                new MenuItemSetting
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    TitleResxCode = "Act_ServiceRequest",
                    IconFont = "\uE869",
                    Order = 30,
                    IsVisible = false,
                },
                new MenuItemSetting
                {
                    MenuItemId = ActivityMenuItemId,
                    TitleResxCode = "Mnu_Activities",
                    IconFont = "\uE886",
                    Order = 40,
                    IsVisible = false,
                },
                new MenuItemSetting
                {
                    MenuItemId = AttendanceMenuItemId,
                    TitleResxCode = "Mnu_Attendance",
                    IconFont = "\uE536",
                    Order = 50
                },
                new MenuItemSetting
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    TitleResxCode = "Mnu_TimeTracking",
                    IconFont = "\uE192",
                    Order = 60,
                    IsVisible = false,
                },
                new MenuItemSetting
                {
                    MenuItemId = VacationMenuItemId,
                    TitleResxCode = "Mnu_VacationRequests",
                    IconFont = "\uEB3E",
                    Order = 70,
                    IsVisible = false,
                },
                new MenuItemSetting
                {
                    MenuItemId = ContactsMenuItemId,
                    TitleResxCode = "Mnu_Contacts",
                    IconFont = "\uE7FB",
                    Order = 80
                },
                new MenuItemSetting
                {
                    MenuItemId = SystemsMenuItemId,
                    TitleResxCode = "Mnu_Systems",
                    IconFont = "\uE1B1",
                    Order = 90
                },
                new MenuItemSetting
                {
                    MenuItemId = AboutMenuItemId,
                    TitleResxCode = "Mnu_About",
                    IconFont = "\uE88F",
                    Order = 100
                },
            };

            // MenuGroup is assigned before Id in each pass because the Id is built from the group;
            // reversing the two would key the row with the wrong group.
            foreach (var item in results)
            {
                item.MenuGroup = MenuGroup.MainPageMenuGroup;
                item.IconFontFamily = FontFamily.Material;
                item.Id = _GetMenuItemSettingId(item);
            }

            // With an app setting for MainPageMenuGroup, rows it disables or omits are dropped and
            // the rest take its selection and order; without one the defaults stay as written.
            // Example: a select value for ContactsMenuItem with IsEnabled true, IsSelected false
            // and Order 3 makes that row hidden at position 3.
            _ApplyAppSettings(results, MenuGroup.MainPageMenuGroup);
            
            #region SettingMenuItem
            // Settings is appended after the app-settings pass, so that pass cannot remove it from
            // the main defaults; it shares Order 100 with About.
            var settingsInDb = results.Find(t => t.MenuItemId == SettingsMenuItemId);
            if (settingsInDb == null)
            {
                var settingsItem =  new MenuItemSetting
                {
                    MenuItemId = SettingsMenuItemId,
                    TitleResxCode = "Mnu_Settings",
                    IconFont = "\uE8B8",
                    Order = 100,
                    MenuGroup = MenuGroup.MainPageMenuGroup,
                    IconFontFamily = FontFamily.Material
                };
                settingsItem.Id = _GetMenuItemSettingId(settingsItem);
                results.Add(settingsItem);
            }

            #endregion
            return results;
        }

        /// <summary>
        /// Info, TestUI and LoadTest rows also belong to the main group but are not passed through
        /// _ApplyAppSettings here, so they are seeded regardless of the main app setting; whether
        /// they show still depends on the feature flags in the main map.
        /// </summary>
        private List<MenuItemSetting> _GetInternalMenuItemsSettings()
        {
            var results = new List<MenuItemSetting>
            {
                new MenuItemSetting
                {
                    MenuItemId = InfoMenuItemId,
                    TitleResxCode = "Mnu_Info",
                    IconFont = "\uE39E",
                    Order = 300
                },
                new MenuItemSetting
                {
                    MenuItemId = TestUIMenuItemId,
                    TitleResxCode = "Mnu_TestUI",
                    IconFont = "\uE9EF",
                    Order = 310
                },
                new MenuItemSetting
                {
                    MenuItemId = LoadTestMenuItemId,
                    TitleResxCode = "Mnu_Test",
                    IconFont = "\uE868",
                    Order = 320,
                },
            };

            foreach (var item in results)
            {
                item.MenuGroup = MenuGroup.MainPageMenuGroup;
                item.IconFontFamily = FontFamily.Material;
                item.Id = _GetMenuItemSettingId(item);

            }

            return results;
        }

        /// <summary>
        /// Home defaults differ from main: Contacts starts hidden, Settings is a regular entry that
        /// app settings can filter out, and there is no About entry.
        /// </summary>
        private List<MenuItemSetting> _GetHomeMenuItemsSettings()
        {
            var results = new List<MenuItemSetting>
            {
                new MenuItemSetting
                {
                    MenuItemId = MyTasksMenuItemId,
                    TitleResxCode = "Mnu_MyTasks",
                    IconFont = "\uE877",
                    Order = 0
                },
                new MenuItemSetting
                {
                    MenuItemId = AssistantTasksMenuItemId,
                    TitleResxCode = "Mnu_AssistantTasks",
                    IconFont = "\uE174",
                    Order = 1
                },
                new MenuItemSetting
                {
                    MenuItemId = StockListMenuItemId,
                    TitleResxCode = "Mnu_Stocklist",
                    IconFont = "\uE1DB",
                    Order = 10
                },
                new MenuItemSetting
                {
                    MenuItemId = ActualStockListMenuItemId,
                    TitleResxCode = "Mnu_ActualStocklist",
                    IconFont = "\uE8D1",
                    Order = 15
                },
                new MenuItemSetting
                {
                    MenuItemId = CommunicationMenuItemId,
                    TitleResxCode = "Mnu_Communication",
                    IconFont = "\uE91F",
                    Order = 20
                },
                new MenuItemSetting
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    TitleResxCode = "Act_ServiceRequest",
                    IconFont = "\uE869",
                    IsVisible = false,
                    Order = 30,
                },
                new MenuItemSetting
                {
                    MenuItemId = ActivityMenuItemId,
                    TitleResxCode = "Mnu_Activities",
                    IconFont = "\uE886",
                    IsVisible = false,
                    Order = 40,
                },
                new MenuItemSetting
                {
                    MenuItemId = AttendanceMenuItemId,
                    TitleResxCode = "Mnu_Attendance",
                    IconFont = "\uE536",
                    Order = 50
                },
                new MenuItemSetting
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    TitleResxCode = "Mnu_TimeTracking",
                    IconFont = "\uE192",
                    IsVisible = false,
                    Order = 60,
                },
                new MenuItemSetting
                {
                    MenuItemId = VacationMenuItemId,
                    TitleResxCode = "Mnu_VacationRequests",
                    IconFont = "\uEB3E",
                    IsVisible = false,
                    Order = 70,
                },
                new MenuItemSetting
                {
                    MenuItemId = ContactsMenuItemId,
                    TitleResxCode = "Mnu_Contacts",
                    IconFont = "\uE7FB",
                    IsVisible = false,
                    Order = 80
                },
                new MenuItemSetting
                {
                    MenuItemId = SystemsMenuItemId,
                    TitleResxCode = "Mnu_Systems",
                    IconFont = "\uE1B1",
                    Order = 90
                },
                new MenuItemSetting
                {
                    MenuItemId = SettingsMenuItemId,
                    TitleResxCode = "Mnu_Settings",
                    IconFont = "\uE8B8",
                    Order = 100
                },
            };
            foreach (var item in results)
            {
                item.MenuGroup = MenuGroup.HomePageMenuGroup;
                item.IconFontFamily = FontFamily.Material;
                item.Id = _GetMenuItemSettingId(item);
            }
            // Same app-settings pass as for the main defaults, keyed by HomePageMenuGroup.
            _ApplyAppSettings(results, MenuGroup.HomePageMenuGroup);
            return results;
        }

        /// <summary>
        /// Communication and attendance defaults skip app settings, so all of their rows are
        /// seeded, with MenuItemSetting's default visibility.
        /// </summary>
        private List<MenuItemSetting> _GetCommunicationMenuItemsSettings()
        {
            var results = new List<MenuItemSetting>
            {
                new MenuItemSetting
                {
                    MenuItemId = ServiceRequestMenuItemId,
                    TitleResxCode = "Act_ServiceRequest",
                    IconFont = "\uE869",
                    Order = 0
                },
                new MenuItemSetting
                {
                    MenuItemId = ActivityMenuItemId,
                    TitleResxCode = "Mnu_Activities",
                    IconFont = "\uE886",
                    Order = 10
                },
            };
            foreach (var item in results)
            {
                item.MenuGroup = MenuGroup.CommunicationPageMenuGroup;
                item.IconFontFamily = FontFamily.Material;
                item.Id = _GetMenuItemSettingId(item);
            }

            return results;
        }

        private List<MenuItemSetting> _GetAttendanceMenuItemsSettings()
        {
            var results = new List<MenuItemSetting>
            {
                new MenuItemSetting
                {
                    MenuItemId = TimeTrackingMenuItemId,
                    TitleResxCode = "Mnu_TimeTracking",
                    IconFont = "\uE192",
                    Order = 0,
                    MenuGroup = MenuGroup.AttendancePageMenuGroup
                },
                new MenuItemSetting
                {
                    MenuItemId = VacationMenuItemId,
                    TitleResxCode = "Mnu_VacationRequests",
                    IconFont = "\uEB3E",
                    Order = 10,
                    MenuGroup = MenuGroup.AttendancePageMenuGroup
                },
            };
            foreach (var item in results)
            {
                item.MenuGroup = MenuGroup.AttendancePageMenuGroup;
                item.IconFontFamily = FontFamily.Material;
                item.Id = _GetMenuItemSettingId(item);
            }
            return results;
        }

        /// <summary>
        /// Toolbar rows are seeded like the others, but because this group has no built-in map they
        /// are shown only when a caller passes its own map to GetMenuItemsAsync.
        /// </summary>
        private List<MenuItemSetting> _GetMyTaskMenuItemsSettings()
        {
            var results = new List<MenuItemSetting>
            {
                new MenuItemSetting
                {
                    MenuItemId = MyTaskCompleteTaskMenuItemId,
                    TitleResxCode = "Btn_CompleteTask",
                    IconFont = "\uE876",
                    Order = 1
                },
                new MenuItemSetting
                {
                    MenuItemId = MyTaskCreateActivityMenuItemId,
                    TitleResxCode = "Mnu_CreateActivity",
                    IconFont = "\uE886",
                    Order = 2
                },
                new MenuItemSetting
                {
                    MenuItemId = MyTaskRejectTaskMenuItemId,
                    TitleResxCode = "Mnu_RejectTask",
                    IconFont = "\uE14C",
                    Order = 3
                },
                new MenuItemSetting
                {
                    MenuItemId = MyTaskRestartTaskMenuItemId,
                    TitleResxCode = "Mnu_RestartTask",
                    IconFont = "\uE042",
                    Order = 4
                },
                new MenuItemSetting
                {
                    MenuItemId = MyTaskCreateUnplannedTaskMenuItemId,
                    TitleResxCode = "Mnu_CreateUnplannedTask",
                    IconFont = "\uF23A",
                    Order = 5
                },
                new MenuItemSetting
                {
                    MenuItemId = MyTaskCalendarEventMenuItemId,
                    TitleResxCode = "Mnu_Event",
                    IconFont = "\uE878",
                    Order = 6
                },
                new MenuItemSetting
                {
                    MenuItemId = MyTaskCreateServiceRequestMenuItemId,
                    TitleResxCode = "Mnu_CreateServiceRequest",
                    IconFont = "\uE869",
                    Order = 7
                },
            };

            foreach (var item in results)
            {
                item.MenuGroup = MenuGroup.MyTaskToolbarMenuGroup;
                item.IconFontFamily = FontFamily.Material;
                item.Id = _GetMenuItemSettingId(item);
            }

            return results;
        }

        /// <summary>
        /// Lookups go by Id, so the concatenation order does not matter; main and internal rows
        /// share MainPageMenuGroup but use different MenuItemIds, so every Id in the result is
        /// distinct.
        /// </summary>
        private List<MenuItemSetting> _GetDefaultMenuItemSettings()
        {
            var results = new List<MenuItemSetting>();
            results.AddRange(_GetMainMenuItemsSettings());
            results.AddRange(_GetInternalMenuItemsSettings());
            results.AddRange(_GetHomeMenuItemsSettings());
            results.AddRange(_GetCommunicationMenuItemsSettings());
            results.AddRange(_GetAttendanceMenuItemsSettings());
            results.AddRange(_GetMyTaskMenuItemsSettings());

            return results;
        }

        /// <summary>
        /// Filters, and optionally adjusts, the rows of one group against the app setting named
        /// after that group, e.g. the key HomePageMenuGroup; rows of other groups are never
        /// touched.
        /// </summary>
        private void _ApplyAppSettings(List<MenuItemSetting> menuItemSettings, MenuGroup menuGroup, bool overwriteUsersChanges=true)
        {
            if(menuItemSettings.IsNullOrEmpty()) return;
            var settingKey = menuGroup.ToString();
            var appSettings = AppSettingsProvider.GetSetting(settingKey, false);
            // Without an app setting for the group nothing is removed or changed.
            if(appSettings == null) return;
            var toRemove = new List<MenuItemSetting>();
            foreach (var m in menuItemSettings.Where(t=>t.MenuGroup==menuGroup))
            {
                // Rows are matched by bare MenuItemId against select value Value. An enabled entry
                // keeps the row and, when overwriteUsersChanges is true, copies IsSelected to
                // IsVisible and takes the entry's Order; a disabled or unlisted entry removes the
                // row. Example: a setting listing only SystemsMenuItem, disabled, removes every
                // row of that group.
                var selectValue = appSettings?.SelectValues?.FirstOrDefault(x => x.Value == m.MenuItemId);
                if (selectValue != null)
                {
                    if (selectValue.IsEnabled)
                    {
                        if (overwriteUsersChanges)
                        {
                            m.IsVisible = selectValue.IsSelected;
                            m.Order = selectValue.Order;
                        }
                    }
                    else
                    {
                        toRemove.Add(m);
                    }
                }
                else
                {
                    toRemove.Add(m);
                }
            }

            // Removal waits until the loop ends because the loop enumerates menuItemSettings
            // through Where, and changing the list during that enumeration would throw.
            if (toRemove.Any())
            {
                menuItemSettings.RemoveAll(x=> toRemove.Contains(x));
            }
        }

        /// <summary>
        /// The menu item's Id is the bare MenuItemId from the map, not the stored composite Id,
        /// which _ApplyFeatures relies on when comparing; Command comes from the map, and the
        /// built-in maps set none.
        /// </summary>
        private MenuItem _GetMenuItem(MenuItemSetting menuItemSetting, MenuItemMap menuItemMap)
        {
            return new MenuItem
            {
                Id = menuItemMap.MenuItemId,
                Title = Localizer.GetText(menuItemSetting.TitleResxCode),
                IconFont = menuItemSetting.IconFont,
                IconFontFamily = IconHelper.GetPlatformFontFamily(menuItemSetting.IconFontFamily),
                DestinationPageName = menuItemMap.Destination,
                Command = menuItemMap.Command
            };
        }
    }
}
