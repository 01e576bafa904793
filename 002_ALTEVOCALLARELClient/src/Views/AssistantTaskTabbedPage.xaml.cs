/*
 * Specialises the task tabbed page for the assistant by having the base class use the assistant
 * region key both as its region name and for looking up tab layouts.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Models.Settings;
using ALTEVO.CALLAREL.Client.Navigation;
using Prism.Regions;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssistantTaskTabbedPage : MyTaskTabbedPage
    {
        /// <summary>
        /// Holds the namespace-qualified name of WorkingTimeListContentView, as Type.ToString()
        /// gives it.
        /// </summary>
        private readonly List<string> _assistantTabs = new List<string> { typeof(WorkingTimeListContentView).ToString() };
        public AssistantTaskTabbedPage(IRegionManager regionManager, ITabSettings tabSettings) : base(regionManager, tabSettings)
        {
        }

        protected override string GetRegionName()
        {
            return RegionKeyNames.AssistantTaskTabbedPageRegion;
        }
        protected override List<TabViewItemLayout> GetTabViewItemsLayouts(ITabSettings tabSettings)
        {
            // Uses the same key that GetRegionName returns, so the layouts match the region;
            // ToList copies the settings sequence into a new list.
            return tabSettings.GetTabViewItemLayouts(RegionKeyNames.AssistantTaskTabbedPageRegion).ToList();
        }
    }
}
