/*
 * Xamarin.Forms page that gets its content from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.TestsUI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestDialogPage : ContentPage
    {
        public TestDialogPage()
        {
            // Builds the XAML-declared controls for this page.
            InitializeComponent();
        }
    }
}
