/*
 * Code-behind that lets the user open calendar pickers for the start and end of a working-time
 * copy range. Each date button resets the bound view model's matching date to today, then opens
 * its calendar popup.
 */
using ALTEVO.CALLAREL.Client.Localization;
using ALTEVO.CALLAREL.Client.ViewModels;
using ALTEVO.CALLAREL.Client.Views.CustomControls;
using System;
using Prism.Navigation;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CopyWorkingTimePage : ContentPage, IDestructible
    {
        public CopyWorkingTimePage()
        {
            InitializeComponent();
        }


        private void ListActionBar_SelectAllTapped(object sender, EventArgs e)
        {
        }

        private void ListActionBar_UnselectAllTapped(object sender, EventArgs e)
        {
        }

        public void Destroy()
        {
        }

        private void StartDateButton_OnClicked(object sender, EventArgs e)
        {
            // The pattern match quietly does nothing when the binding context is null or another
            // type, so the popup never opens without a view model.
            if (BindingContext is CopyWorkingTimeViewModel viewModel)
            {
                // Any earlier start is overwritten with today's date at midnight before the popup
                // opens.
                viewModel.CopyStart = DateTime.Today;
                StartCalendarDatePicker.OpenPopup();
            }
        }

        private void EndDateButton_OnClicked(object sender, EventArgs e)
        {
            if (BindingContext is CopyWorkingTimeViewModel viewModel)
            {
                // Works like the start handler, but resets and opens the end date instead.
                viewModel.CopyEnd = DateTime.Today;
                EndCalendarDatePicker.OpenPopup();
            }
        }
    }
}
