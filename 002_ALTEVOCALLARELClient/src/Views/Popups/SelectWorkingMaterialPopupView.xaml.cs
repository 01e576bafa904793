/*
 * Code-behind of an Rg.Plugins.Popup page; construction only builds the page from the compiled
 * XAML markup.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectWorkingMaterialPopupView : PopupPage
    {
        public SelectWorkingMaterialPopupView()
        {
            InitializeComponent();
        }
    }
}
