/*
 * Xamarin.Forms page whose layout comes from compiled XAML, built when the constructor runs
 * InitializeComponent.
 */
using ALTEVO.CALLAREL.Client.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsVisualPage : BaseContentPage
    {

        public SettingsVisualPage()
        {
            // Creates the XAML-declared elements, so code using them must come after this call.
            InitializeComponent();

        }
    }
}
