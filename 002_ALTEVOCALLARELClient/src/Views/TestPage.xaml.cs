/*
 * Loads a XAML-compiled page and replaces hardware back navigation with the bound view model's
 * go-home command.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : BaseContentPage
    {
        public TestPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as BaseViewModel)?.NavigateHomeCommand.Execute();
            // Returning true marks the press handled, so the page never pops, even without a
            // BaseViewModel binding context.
            return true;
        }

    }
}
