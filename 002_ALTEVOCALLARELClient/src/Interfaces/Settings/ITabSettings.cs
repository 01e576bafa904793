using ALTEVO.CALLAREL.Client.Models.Settings;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// Tab and Prism region configuration.
    /// </summary>
    public interface ITabSettings : IBaseSettings
    {
        /// <summary>
        /// Returns all items from all tabbed pages sorted by tab order ascending
        /// </summary>
        Task<List<ITabItemInfo>> GetTabItemsInfo();

        /// <summary>
        /// Narrows the result to one tabbed page type.
        /// </summary>
        Task<List<ITabItemInfo>> GetTabItemsInfo(Type tabbedPage);

        Task UpdateTabItemsInfo(ICollection<ITabItemInfo> tabItemInfos);

        /// <summary>
        /// If there is registered object provider for given region a new region is created
        /// </summary>
        /// <returns>Created region</returns>
        RegionInfo InitRegion(string regionKeyName);

        /// <summary>
        /// If there is initialized RegionInfo for given region it is returned, otherwise it is created
        /// </summary>
        RegionInfo GetInitializedRegionInfo(string regionKeyName);

        /// <summary>
        /// Registers all views from RegionInfo to the relevant region
        /// </summary>
        void RegisterViewsToRegion(IRegionManager regionManager, RegionInfo regionInfo);

        /// <summary>
        /// Removes all registered views from region and then removes region from region manager
        /// </summary>
        void DestroyRegion(IRegionManager regionManager, string regionName);

        /// <summary>
        /// Layouts are looked up by region key.
        /// </summary>
        List<TabViewItemLayout> GetTabViewItemLayouts(string regionKeyName);

        /// <summary>
        /// Returns the Uri to navigate to first for the region.
        /// </summary>
        Uri GetDefaultNavigationUri(string regionKeyName);
    }
}
