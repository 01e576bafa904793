/*
 * Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarEditPage : ContentPage
    {
        public CalendarEditPage()
        {
            // Builds the XAML controls; named elements are unset before this call.
            InitializeComponent();
        }
    }
}
