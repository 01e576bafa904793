/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskFilterPage : ContentPage
    {
        public MyTaskFilterPage()
        {
            // Builds the XAML-defined controls; they are not available before this call.
            InitializeComponent();
        }
    }
}
