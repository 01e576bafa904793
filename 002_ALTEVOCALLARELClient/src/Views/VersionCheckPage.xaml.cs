/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VersionCheckPage : Xamarin.Forms.ContentPage
    {
        public VersionCheckPage()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
