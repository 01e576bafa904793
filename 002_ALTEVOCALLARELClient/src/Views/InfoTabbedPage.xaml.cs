/*
 * A tabbed page, built from compiled XAML, whose back button runs the bound view model's
 * navigate-home command instead of the default back navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.ViewModels;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoTabbedPage : TabbedPage
    {
        public InfoTabbedPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is BaseViewModel viewModel)
            {
                viewModel.NavigateHomeCommand.Execute();
            }

            // Returning true marks the press as handled, so the page is never popped, even when no
            // BaseViewModel is bound.
            return true;
        }
    }
}
