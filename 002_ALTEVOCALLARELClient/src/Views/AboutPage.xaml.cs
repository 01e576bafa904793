/*
 * Code-behind for a compiled XAML page that adds no logic beyond building its markup.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
