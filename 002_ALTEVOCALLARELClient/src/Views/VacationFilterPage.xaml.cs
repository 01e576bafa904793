/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VacationFilterPage : ContentPage
    {
        public VacationFilterPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page is
            // empty.
            InitializeComponent();
        }
    }
}
