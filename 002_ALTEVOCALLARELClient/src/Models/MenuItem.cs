/*
 * A plain data holder for one menu entry: id, title, icon glyph and font, target page name and
 * command.
 */
using System.Windows.Input;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class MenuItem
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string IconFont { get; set; }
        public string IconFontFamily { get; set; }
        public string DestinationPageName { get; set; }
        public ICommand Command { get; set; }
    }
}
