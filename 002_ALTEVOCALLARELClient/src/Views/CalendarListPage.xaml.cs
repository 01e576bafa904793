/*
 * Code-behind for a build-time-compiled XAML page; it only loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarListPage
    {
        public CalendarListPage()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
