/*
 * Page whose back button, when bound to a BaseViewModel, goes home through that model's command
 * instead of the default back navigation.
 */
using Xamarin.CommunityToolkit.UI.Views;
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.Models;

using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendanceHubPage : ContentPage
    {
        public AttendanceHubPage()
        {

            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            BaseViewModel viewModel = this.BindingContext as BaseViewModel;
            if (viewModel is not null)
            {
                viewModel.NavigateHomeCommand.Execute();
                // True marks the press handled so Xamarin.Forms skips its default back handling;
                // any other binding context returns false and keeps it.
                return true;
            }
            return false;
        }
    }
}
