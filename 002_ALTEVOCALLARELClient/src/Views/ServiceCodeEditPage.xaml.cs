/*
 * Page whose hardware back press runs the bound view model's GoBackCommand, when allowed, in place
 * of default navigation.
 */
namespace ALTEVO.CALLAREL.Client.Views
{
    using System;

    using Xamarin.Forms.Xaml;

    using ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServiceCodeEditPage : BaseBackNavigationPage
    {
        public ServiceCodeEditPage()
        {
            InitializeComponent();
        }

        protected override Boolean OnBackButtonPressed()
        {
            if (this.BindingContext is ServiceCodeEditViewModel viewModel)
            {
                if (this.NeedOverrideSoftBackButton)
                {
                    if (viewModel.GoBackCommand.CanExecute())
                    {
                        viewModel.GoBackCommand.Execute();
                    }
                }
            }

            // Returning true always marks the press handled, so Xamarin.Forms never pops the page
            // itself; with another binding context or the flag off, back does nothing.
            return true;
        }
    }
}
