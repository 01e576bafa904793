using System.Collections.ObjectModel;
using ALTEVO.CALLAREL.Client.Models.Settings;
using Syncfusion.XForms.TabView;

namespace ALTEVO.CALLAREL.Client.Views.CustomControls
{
    /// <summary>
    /// A tab view whose tabs a region adapter builds from TabViewItemsLayouts.
    /// </summary>
    public class CustomTabView : SfTabView
    {
        public ObservableCollection<TabViewItemLayout> TabViewItemsLayouts { get; set; }

        public int? VisibleHeaderCount { get; set; }
    }
}
