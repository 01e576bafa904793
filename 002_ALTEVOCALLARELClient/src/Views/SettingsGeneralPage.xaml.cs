/*
 * Code-behind for a Xamarin.Forms page whose content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsGeneralPage : BaseContentPage
    {
        public SettingsGeneralPage()
        {
            // Builds the XAML-declared elements, which stay unset until this call.
            InitializeComponent();
        }
    }
}
