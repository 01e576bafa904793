/*
 * Menu configuration. A fixed set of get-only ids names each menu entry, including the task
 * toolbar actions. Async methods build MenuItem lists for a MenuGroup and read and update
 * MenuItemConfig records, and the interface also exposes each group's MenuItemMap layout.
 */
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Settings;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// Contains all settings of menu
    /// </summary>
    public interface IMenuSettings : IBaseSettings
    {
        # region ID of menu items

        string MyTasksMenuItemId { get; }

        string StockListMenuItemId { get; }

        string CommunicationMenuItemId { get; }

        string ServiceRequestMenuItemId { get; }

        string ActivityMenuItemId { get; }

        string AttendanceMenuItemId { get; }

        string TimeTrackingMenuItemId { get; }

        string VacationMenuItemId { get; }

        string ContactsMenuItemId { get; }

        string SettingsMenuItemId { get; }

        string AboutMenuItemId { get; }

        string InfoMenuItemId { get; }

        string TestUIMenuItemId { get; }

        string LoadTestMenuItemId { get; }

        string MyTaskCompleteTaskMenuItemId { get; }

        string MyTaskCreateActivityMenuItemId { get; }

        string MyTaskRejectTaskMenuItemId { get; }

        string MyTaskRestartTaskMenuItemId { get; }

        string MyTaskCreateUnplannedTaskMenuItemId { get; }

        string MyTaskCalendarEventMenuItemId { get; }

        string MyTaskCreateServiceRequestMenuItemId { get; }
        #endregion
        /// <summary>
        /// This overload takes the map explicitly; the one below takes only the group, while
        /// GetMenuItemsMap returns a group's map.
        /// </summary>
        Task<List<MenuItem>> GetMenuItemsAsync(MenuGroup menuGroup, List<MenuItemMap> menuItemsMap);

        Task<List<MenuItem>> GetMenuItemsAsync(MenuGroup menuGroup);

        Task<List<MenuItemConfig>> GetMenuItemConfigs();
        
        /// <summary>
        /// Reports whether a default MenuItemMap exists for the given group.
        /// </summary>
        bool HasDefaultMenuItemsMap(MenuGroup menuGroup);

        List<MenuItemMap> GetMenuItemsMap(MenuGroup menuGroup);

        /// <summary>
        /// Takes a collection of MenuItemConfig, the same type that GetMenuItemConfigs returns
        /// inside a List.
        /// </summary>
        Task UpdateMenuItemSettings(System.Collections.Generic.ICollection<MenuItemConfig> menuItemConfigs);
    }
}
