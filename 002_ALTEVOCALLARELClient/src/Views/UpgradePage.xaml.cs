/*
 * Page without a navigation bar that swallows the back button and runs the exit command when bound
 * to a LoginPageViewModel.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpgradePage : ContentPage
    {
        public UpgradePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is LoginPageViewModel viewModel)
            {
                viewModel.ExitCommand.Execute();
            }
            // Returning true marks the press as handled, so the page is never popped, even when
            // the binding context is another type or null.
            return true;
        }
    }
}
