/*
 * Handles the hardware back button on the vacation list page, swallowing the press whenever the
 * bound view model's CheckBusy returns true.
 */
using ALTEVO.CALLAREL.Client.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VacationListPage : ContentPage, IDestructible
    {
        public VacationListPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true cancels the default back navigation, so the page stays open; returning
        /// false lets navigation proceed.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if ((BindingContext as ViewModels.VacationListPageViewModel).CheckBusy())
            {
                return true;
            }
            return false;
        }

    }
}
