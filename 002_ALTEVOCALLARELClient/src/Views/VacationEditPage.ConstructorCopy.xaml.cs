/*
 * Page whose parameterless constructor only loads its XAML-compiled layout.
 */
using ALTEVO.CALLAREL.Client.Constants;
using ALTEVO.CALLAREL.Client.ViewModels.Attendance;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VacationEditPage : BaseBackNavigationPage
    {
        public VacationEditPage()
        {
            // XAML-named controls stay null until this call builds them.
            InitializeComponent();
        }
    }
}
