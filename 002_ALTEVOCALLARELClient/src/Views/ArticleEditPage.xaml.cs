/*
 * Code-behind for the article edit page that sends hardware back presses to the view model's
 * GoBackCommand instead of default navigation.
 */
namespace ALTEVO.CALLAREL.Client.Views
{
    using ALTEVO.CALLAREL.Client.ViewModels;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleEditPage : BaseBackNavigationPage
    {
        public ArticleEditPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is ArticleEditViewModel model && NeedOverrideSoftBackButton &&
                model.GoBackCommand.CanExecute())
            {
                model.GoBackCommand.Execute();
            }

            // Returning true marks every press as handled, so the platform never pops the page
            // itself.
            return true;
        }
    }
}
