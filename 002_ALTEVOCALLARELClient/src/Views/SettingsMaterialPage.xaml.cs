/*
 * A Xamarin.Forms page whose layout comes from its XAML, which is compiled at build time.
 */
using ALTEVO.CALLAREL.Client.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsMaterialPage : BaseContentPage
    {
        public SettingsMaterialPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
