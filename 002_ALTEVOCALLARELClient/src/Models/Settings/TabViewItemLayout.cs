/*
 * Describes one tab: the page and item types as Type objects, title, icon and icon font strings,
 * and an integer TabOrder.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    public class TabViewItemLayout
    {
        public Type TabbedPageType { get; set; }
        public Type TabViewItemType { get; set; }
        public string TabItemTitle { get; set; }
        public string TabItemIcon { get; set; }
        public string TabItemIconFont { get; set; }
        public int TabOrder { get; set; }
    }
}
