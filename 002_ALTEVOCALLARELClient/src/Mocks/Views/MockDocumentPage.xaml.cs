/*
 * Code-behind for a placeholder content page whose compiled XAML is loaded in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Mocks.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MockDocumentPage : ContentPage
    {
        public MockDocumentPage ()
        {
            InitializeComponent();
        }
    }
}
