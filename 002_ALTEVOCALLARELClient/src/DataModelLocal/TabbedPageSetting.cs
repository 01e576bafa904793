using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// A tab of a tabbed page; RelatedToFeatures holds comma separated feature ids.
    /// </summary>
    public class TabbedPageSetting : EntityData
    {
        public string TabbedPage { get; set; }
        public string TabbedPageTitleResxCode { get; set; }
        public string TabView { get; set; }
        public string TabTitleResxCode { get; set; }
        /// <summary>
        /// Defaults to false, unlike MenuItemSetting.IsVisible, so a new row hides its tab until
        /// set.
        /// </summary>
        public bool IsVisible { get; set; }
        public bool IsVisibilityChangeable { get; set; }
        public bool IsOrderChangeable { get; set; }
        public int TabOrder { get; set; }
        public string IconFont { get; set; }
        /// <summary>
        /// The icon font family is kept once per platform: iOS, Android and UWP.
        /// </summary>
        public string IconFontFamilyIos { get; set; }
        public string IconFontFamilyAndroid { get; set; }
        public string IconFontFamilyUwp { get; set; }
        public string RelatedToFeatures { get; set; }
    }
}
