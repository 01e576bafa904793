/*
 * Describes a tab by its page and view types with titles, its order and visibility, whether those
 * can change, its icon font and family, and its related features.
 */
using System;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ITabItemInfo
    {
        Type TabbedPage { get; set; }

        string TabbedPageTitle { get; set; }

        Type TabView { get; set; }

        string TabTitle { get; set; }

        int TabOrder { get; set; }

        bool IsVisible { get; set; }

        bool IsVisibilityChangeable { get; set; }

        bool IsOrderChangeable { get; set; }

        string IconFont { get; set; }

        string IconFontFamily { get; set; }

        List<Feature> RelatedToFeatures { get; set; }
    }
}
