/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views.TestsUI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestUIPage : ContentPage
    {
        public TestUIPage()
        {
            // Builds the XAML-defined controls, so named elements stay null until this call.
            InitializeComponent();
        }
    }
}
