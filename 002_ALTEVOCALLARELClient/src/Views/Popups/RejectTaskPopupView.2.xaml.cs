using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Prism.Services;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectTaskPopupView : PopupPage
    {
        // The UI view for reject task popup.

        public RejectTaskPopupView()
        {
            // InitializeComponent must run first; it builds the XAML-declared layout and assigns
            // named elements before any use.
            InitializeComponent();
        }
    }
}
