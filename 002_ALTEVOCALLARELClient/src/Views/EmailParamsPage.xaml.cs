/*
 * Code-behind for a Xamarin.Forms page compiled from XAML; its constructor only builds the
 * XAML-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailParamsPage : ContentPage
    {
        public EmailParamsPage()
        {
            InitializeComponent();
        }
    }
}
