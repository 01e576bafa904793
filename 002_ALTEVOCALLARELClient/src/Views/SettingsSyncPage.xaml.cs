/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsSyncPage : BaseContentPage
    {
        public SettingsSyncPage()
        {
            // Loads the controls declared in this page's XAML.
            InitializeComponent();
        }
    }
}
