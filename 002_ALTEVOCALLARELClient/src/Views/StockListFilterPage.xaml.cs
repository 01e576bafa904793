/*
 * Xamarin.Forms page whose layout is compiled from its XAML at build time; the code-behind adds no
 * logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation.Xaml;
using Prism.Services;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockListFilterPage : ContentPage
    {
        public StockListFilterPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
