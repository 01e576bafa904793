/*
 * Code-behind for the login page: it follows whichever LoginPageViewModel is the binding context,
 * copies that view model's Clients list into the clients picker when the list changes, and sends
 * the back button to the view model's exit command.
 */
using System;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        private LoginPageViewModel _viewModel;
        public LoginPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Detach from the previous view model first, so a replaced context stops updating this
            // page and the handler is never attached twice.
            if (_viewModel != null) _viewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            _viewModel = BindingContext as LoginPageViewModel;
            if (_viewModel != null) _viewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender is LoginPageViewModel vm)
            {
                if (e.PropertyName == nameof(LoginPageViewModel.Clients))
                {
                    ClientsPicker.ItemsSource = vm.Clients;
                }
            }
        }

        private void ErrorButton_OnClicked(object sender, EventArgs e)
        {
        }



        protected override bool OnBackButtonPressed()
        {
            var viewModel = this.BindingContext as LoginPageViewModel;
            viewModel?.ExitCommand.Execute();
            // Returning true marks the press as handled, so the page stays put even when no view
            // model is bound.
            return true;
        }
    }
}
