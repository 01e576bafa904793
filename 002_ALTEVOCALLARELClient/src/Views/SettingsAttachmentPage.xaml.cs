/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time; it adds nothing
 * beyond loading that layout.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.ViewModels.Settings;
using WELDAVIK.DataModel;
using WELDAVIK.DataModel.Enums.Confirmation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsAttachmentPage : BaseContentPage
    {
        public SettingsAttachmentPage()
        {
            // Builds the XAML-declared controls; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
