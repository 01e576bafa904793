using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    /// <summary>
    /// A settings list entry with order, visibility and enabled state.
    /// </summary>
    public interface ISettingDisplayItem : IBaseEntity
    {
        string Title { get; set; }

        string SubTitle { get; set; }

        /// <summary>
        /// TTF Icon name
        /// </summary>
        string Icon { get; set; }

        Color IconColor { get; set; }

        /// <summary>
        /// Sort position among entries.
        /// </summary>
        int Order { get; set; }

        /// <summary>
        /// Page name to redirect user when this item is pressed
        /// </summary>
        string DestinationPageName { get; set; }

        bool IsVisible { get; set; }
        
        bool IsEnabled { get; set; }
    }
}
