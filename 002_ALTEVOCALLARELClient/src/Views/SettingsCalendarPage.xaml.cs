/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using ALTEVO.CALLAREL.Client.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class SettingsCalendarPage : BaseContentPage
    {
        public SettingsCalendarPage()
        {
            // Builds the XAML-defined controls; named elements stay null until this call runs.
            InitializeComponent();
        }        
    }
}
