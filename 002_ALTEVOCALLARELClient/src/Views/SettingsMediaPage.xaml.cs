/*
 * Code-behind for a XAML-defined Xamarin.Forms page, compiled at build time and derived from
 * BaseContentPage.
 */
using ALTEVO.CALLAREL.Client.Views;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMediaPage : BaseContentPage
    {
        public SettingsMediaPage()
        {
            // Builds the controls declared in the XAML, so any later constructor code must come
            // after this call.
            InitializeComponent();
        }
    }
}
