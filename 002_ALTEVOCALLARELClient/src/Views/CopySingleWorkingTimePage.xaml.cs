/*
 * Xamarin.Forms page that forwards layout, back-button and date-button input to its bound
 * CopySingleWorkingTimeViewModel. The constructor subscribes to DataLoadedEvent, and Destroy
 * removes that subscription with the stored token. On UWP each load event re-lays out the content
 * one unit narrower. The back button runs the view model's cancel command, and each date button
 * resets its date to today before opening the matching calendar popup.
 */
using Prism.Events;
using Prism.Navigation;
using Syncfusion.XForms.TextInputLayout;
using System;
using ALTEVO.CALLAREL.Client.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ALTEVO.CALLAREL.Client.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CopySingleWorkingTimePage : BaseBackNavigationPage, IDestructible
    {
       #region Variabili

       readonly PubSubEvent _dataLoadedEvent;
        readonly SubscriptionToken _dataLoadedToken;

        #endregion

        #region Ctor

        public CopySingleWorkingTimePage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            _dataLoadedEvent = eventAggregator.GetEvent<DataLoadedEvent>();
            // The token is kept so Destroy can remove exactly this subscription.
            _dataLoadedToken = _dataLoadedEvent.Subscribe(_LayoutView);
        }

        #endregion

        #region Metodi Privati

        private void _LayoutView()
        {
            if (Device.RuntimePlatform == "UWP")
                this.Content.Layout(new Rectangle(0, 0, this.Content.Width - 1, this.Content.Height));
        }

        #endregion

        #region Implementazione IDestructible

        public void Destroy()
        {
            _dataLoadedEvent.Unsubscribe(_dataLoadedToken);
        }

        #endregion

        #region Gestione Back Button
        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as CopySingleWorkingTimeViewModel;
            if (vm != null)
            {
                if (NeedOverrideSoftBackButton)
                {
                    // The CanExecute guard skips cancelling while the command is disabled.
                    if (vm.CancelCommand.CanExecute())
                        vm.CancelCommand.Execute();
                }
            }
            // Returning true always consumes the press, even when there is no view model or no
            // override.
            return true;
        }
        #endregion

        private void StartDateButton_OnClicked(object sender, EventArgs e)
        {
            var vm = BindingContext as CopySingleWorkingTimeViewModel;
            if (vm != null)
            {
                // The date is reset to today before the popup opens, replacing any earlier choice.
                vm.CopyStart = DateTime.Today;
                StartCalendarDatePicker.OpenPopup();
            }
        }

        private void EndDateButton_OnClicked(object sender, EventArgs e)
        {
            var vm = BindingContext as CopySingleWorkingTimeViewModel;
            if (vm != null)
            {
                vm.CopyEnd = DateTime.Today;
                EndCalendarDatePicker.OpenPopup();
            }
        }
    }
}
