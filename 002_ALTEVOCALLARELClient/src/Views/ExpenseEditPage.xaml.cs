/*
 * Xamarin.Forms page for editing an expense that routes the hardware back button to its view
 * model's go-back command.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseEditPage : BaseBackNavigationPage
    {
        public ExpenseEditPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is ExpenseEditViewModel viewModel && NeedOverrideSoftBackButton && viewModel.GoBackCommand.CanExecute())
            {
                viewModel.GoBackCommand.Execute();
            }

            // Returning true always consumes the press, so the platform never pops the page
            // itself, even when the command did not run.
            return true;
        }
    }
}
