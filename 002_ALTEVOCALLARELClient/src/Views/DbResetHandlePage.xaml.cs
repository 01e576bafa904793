/*
 * Shows a page without a navigation bar and sends the hardware back press to a login view model's
 * exit command instead of closing the page.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DbResetHandlePage : ContentPage
    {
        public DbResetHandlePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as LoginPageViewModel;
            viewModel?.ExitCommand.Execute();

            // Returning true always swallows the back press, even when the binding context is not
            // that view model and no command ran.
            return true;
        }

    }
}
