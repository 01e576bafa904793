using System.Windows.Input;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    /// <summary>
    /// Where a menu item leads and whether the licensed features allow it.
    /// </summary>
    public class MenuItemMap
    {
        public string MenuItemId { get; set; }
        public string Destination { get; set; }
        public bool IsAllowed { get; set; }
        public ICommand Command { get; set; }
    }
}
