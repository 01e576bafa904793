using ALTEVO.CALLAREL.Client.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    /// <summary>
    /// Page representing activity.
    /// </summary>
    /// <seealso cref="ALTEVO.CALLAREL.Client.Views.BaseBackNavigationPage" />
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ActivityEditPage : BaseBackNavigationPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityEditPage"/> class.
        /// </summary>
        public ActivityEditPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = this.BindingContext as ActivityEditViewModel;
            // CanExecute is checked first so a press while the command is disabled does nothing
            // instead of running the command.
            if (viewModel != null && this.NeedOverrideSoftBackButton && viewModel.GoBackCommand.CanExecute())
            {
                viewModel.GoBackCommand.Execute();
            }
            // Always true so the platform never pops the page itself; leaving happens only when
            // GoBackCommand runs, and the press is swallowed when the binding context is not an
            // ActivityEditViewModel or the command cannot execute.
            return true;
        }
    }
}
