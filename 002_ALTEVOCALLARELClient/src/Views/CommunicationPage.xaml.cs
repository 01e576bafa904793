/*
 * Content page that turns the back button into a go-home command from its view model, except on
 * UWP.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile )]
    public partial class CommunicationPage : ContentPage
    {
        public CommunicationPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false on UWP leaves back handling to the platform.
            if (Xamarin.Forms.Device.RuntimePlatform == "UWP") return false;
            CommunicationPageViewModel viewModel = BindingContext as CommunicationPageViewModel;
            if (viewModel != null)
            {
                viewModel.NavigateHomeCommand.Execute();
            }
            // True consumes the press even without that view model, so the default pop never
            // happens.
            return true;
        }
    }
}
