/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using ALTEVO.CALLAREL.Client.ViewModels.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsProtocolPage : BaseContentPage
    {
        public SettingsProtocolPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
