/*
 * Editor popup whose back-button override returns false, so this page does not consume the back
 * press.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    public partial class EditorPopupView : PopupPage
    {
        public EditorPopupView()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
