/*
 * Shows an alert dialog built from an AlertDialogConfig and exposes its outcome as a task. Each
 * time the popup appears, a fresh completion source is created. When the popup disappears, that
 * source is completed with the view model's ReturnValue.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.ViewModels.Popups;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Views.Popups
{
    public partial class AlertDialogPopupView : PopupPage
    {
        /// <summary>
        /// Recreated on every appearance, so read PopupClosedTask only after OnAppearing has run.
        /// </summary>
        private TaskCompletionSource<bool> _taskCompletionSource;
        public Task<bool> PopupClosedTask => _taskCompletionSource.Task;

        public AlertDialogPopupView(AlertDialogConfig alertDialogConfig)
        {
            InitializeComponent();
            BindingContext = new AlertDialogPopupViewModel(alertDialogConfig);
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _taskCompletionSource.SetResult(((AlertDialogPopupViewModel)BindingContext).ReturnValue);
        }
    }
}
