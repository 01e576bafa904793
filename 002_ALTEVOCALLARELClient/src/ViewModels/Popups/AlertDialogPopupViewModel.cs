/*
 * Backs a two-button alert popup. The constructor copies the title, message and button captions
 * from an AlertDialogConfig. Either button command records the choice in ReturnValue and pops the
 * top popup from the Rg.Plugins popup stack. Callers read ReturnValue after the popup is gone, and
 * it stays false if the popup closes without a button press.
 */
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using Prism.Commands;
using Prism.Mvvm;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class AlertDialogPopupViewModel : BindableBase
    {
        #region --- Private fields ---

        string _title;
        string _message;
        string _okLabel;
        string _cancelLabel;
        /// <summary>
        /// A public field rather than a property, so setting it raises no change notification; true
        /// means OK was pressed.
        /// </summary>
        public bool ReturnValue;

        #endregion

        #region --- Commands ---

        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await _ClosePopup(false)));

        DelegateCommand _okCommand;
        public DelegateCommand OkCommand =>
            _okCommand ?? (_okCommand = new DelegateCommand(async () => await _ClosePopup(true)));

        #endregion

        #region --- Properties ---

        public string Title
        {
            get => _title;
            set
            {
                SetProperty(ref _title, value);
            }
        }

        public string Message
        {
            get => _message;
            set
            {
                SetProperty(ref _message, value);
            }
        }

        public string OkLabel
        {
            get => _okLabel;
            set
            {
                SetProperty(ref _okLabel, value);
            }
        }

        public string CancelLabel
        {
            get => _cancelLabel;
            set
            {
                SetProperty(ref _cancelLabel, value);
            }
        }

        #endregion


        public AlertDialogPopupViewModel(AlertDialogConfig alertDialogConfig)
        {
            Title = alertDialogConfig.Title;
            Message = alertDialogConfig.Message;

            // Fix for apple message cuted when alert is several lines resolution
            if (Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Phone)
            {
                // Only iOS phones get the trailing padding; tablets and other platforms show
                // Message exactly as configured.
                Message += " \r\n ";
            }

            OkLabel = alertDialogConfig.OkLabel;
            CancelLabel = alertDialogConfig.CancelLabel;
        }

        async Task _ClosePopup(bool output)
        {
            // Set before PopAsync so the result is already in place when the popup disappears; any
            // exception from popping is swallowed, and ReturnValue keeps the choice.
            ReturnValue = output;
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch
            { }
        }
    }
}
