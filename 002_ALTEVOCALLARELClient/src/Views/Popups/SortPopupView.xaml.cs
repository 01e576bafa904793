/*
 * Popup page that builds its layout from XAML and lets the back button act normally.
 */
using Rg.Plugins.Popup.Pages;


using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    public partial class SortPopupView : PopupPage
    {
        public SortPopupView() => InitializeComponent();

        /// <summary>
        /// Returning false leaves the back press unhandled here, so default back navigation still
        /// runs.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;
    }
}
