using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    /// <summary>
    /// A settings list entry; entries appear unless IsVisible is set to false.
    /// </summary>
    public class SettingDisplayItem : BaseEntity, ISettingDisplayItem
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Icon { get; set; }
        public Color IconColor { get; set; }
        public int Order { get; set; }
        public string DestinationPageName { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; }
    }
}
