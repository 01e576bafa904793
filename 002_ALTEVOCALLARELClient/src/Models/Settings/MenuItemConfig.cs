/*
 * Holds the bindable settings for one menu entry: its identifier, title, visibility, position,
 * icon glyph and icon font, and the MenuGroup it belongs to. Every property stores into a private
 * field through Prism's SetProperty, which raises PropertyChanged only when the new value differs
 * from the stored one, so bound views refresh only on real changes.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Prism.Mvvm;

namespace ALTEVO.CALLAREL.Client.Models.Settings
{
    public class MenuItemConfig : BindableBase
    {
        private string _id;

        public string Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private string _title;
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        private bool _isVisible;
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        private int _order;
        /// <summary>
        /// Order is stored exactly as given; nothing here sorts entries or checks that values are
        /// unique.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, value); }
        }

        private string _icon;
        public string Icon
        {
            get { return _icon; }
            set { SetProperty(ref _icon, value); }
        }

        private string _iconFontFamily;
        public string IconFontFamily
        {
            get { return _iconFontFamily; }
            set { SetProperty(ref _iconFontFamily, value); }
        }

        private MenuGroup _menuGroup;
        public MenuGroup MenuGroup
        {
            get { return _menuGroup; }
            set { SetProperty(ref _menuGroup, value); }
        }
    }
}
