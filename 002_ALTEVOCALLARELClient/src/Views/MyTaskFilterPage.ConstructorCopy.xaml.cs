/*
 * Builds a Xamarin.Forms content page whose controls come from its XAML markup, compiled at build
 * time.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.ViewModels.Filters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTaskFilterPage : ContentPage
    {
        public MyTaskFilterPage()
        {
            // Creates the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
