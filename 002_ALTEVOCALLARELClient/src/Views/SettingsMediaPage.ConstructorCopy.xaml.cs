/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time and loaded by the
 * constructor.
 */
using ALTEVO.CALLAREL.Client.Views.Core;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMediaPage : BaseContentPage
    {
        public SettingsMediaPage()
        {
            // Builds the page from its XAML; elements named there stay null until this call.
            InitializeComponent();
        }
    }
}
