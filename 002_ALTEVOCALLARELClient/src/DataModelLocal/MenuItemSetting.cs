using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    public class MenuItemSetting : EntityData
    {
        public string MenuItemId { get; set; }
        public MenuGroup MenuGroup { get; set; }
        public string TitleResxCode { get; set; }
        public string IconFont { get; set; }
        public Styles.FontFamily IconFontFamily { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Defaults to true, so a new row shows its menu item until hidden.
        /// </summary>
        public bool IsVisible { get; set; } = true;
    }
}
