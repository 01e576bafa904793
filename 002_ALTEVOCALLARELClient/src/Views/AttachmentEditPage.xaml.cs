using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.ViewModels.Attachments;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentEditPage : BaseBackNavigationPage
    {
        /// <summary>
        /// Builds the whole page in code; the view model is attached by Prism's ViewModelLocator,
        /// so every binding path here is resolved against that view model rather than against the
        /// page.
        /// </summary>
		public AttachmentEditPage ()
		{
			InitializeComponent ();
        }

        protected override bool OnBackButtonPressed()
        {
            // if a new item has been saved we must go back explicitly, when the tabview is requested as 
            // main page (after customer, equipment selection) the default back behaviour from android is not enought
            if (BindingContext is AttachmentEditViewModel viewModel)
            {
                // The view model's own back action runs only when the page asks for soft back
                // override and the command allows it.
                if (NeedOverrideSoftBackButton && viewModel.GoBackCommand.CanExecute())
                    viewModel.GoBackCommand.Execute();
            }

            // Returning true means the platform's default back handling never runs, even when the
            // view model is missing or the command cannot execute, so the press is always consumed
            // here.
            return true;
        }
    }
}
