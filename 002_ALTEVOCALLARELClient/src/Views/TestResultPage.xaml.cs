/*
 * Xamarin.Forms page whose content comes wholly from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestResultPage : ContentPage
    {
        public TestResultPage()
        {
            InitializeComponent();
        }
    }
}
