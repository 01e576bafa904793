/*
 * Code-behind for a XAML page compiled at build time; the constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsCalendarMyTasksPage : BaseContentPage
    {
        public SettingsCalendarMyTasksPage()
        {
            // Builds the controls declared in the paired XAML; without it the page would show
            // nothing.
            InitializeComponent();
        }
    }
}
