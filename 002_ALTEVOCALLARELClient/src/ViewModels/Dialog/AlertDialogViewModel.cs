/*
 * Backs an alert dialog shown through the Prism dialog service. OnDialogOpened reads an
 * AlertDialogConfig from the parameters and fills the button labels. The two commands set a flag
 * and raise RequestClose with one bool: true for OK, false for cancel. CanCloseDialog allows a
 * close only once that flag is set. When no config arrives, the dialog sets the flag and closes
 * itself with empty parameters.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Dialog
{
    public class AlertDialogViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Keeps the dialog open against closes other than the two buttons until one of them is
        /// tapped or the dialog closes itself.
        /// </summary>
        public bool _isClosedByButton;

        private AlertDialogConfig infoParams;
        private string _okLabel;
        private string _cancelLabel;
        private ILocalizer Localizer { get; }

        #region Constructors
        public AlertDialogViewModel(BaseServices baseServices)
        {
            Localizer = baseServices.Localizer;
        } 
        #endregion

        #region Properties

        public AlertDialogConfig InfoParams
        {
            get { return infoParams; }
            set => SetProperty(ref infoParams, value);
        }

        public string OkLabel { get => _okLabel; set => SetProperty(ref _okLabel, value); }
        public string CancelLabel { get => _cancelLabel; set => SetProperty(ref _cancelLabel, value); }

        #endregion

        #region Commands
        /// <summary>
        /// A fresh command is built on every read of the property; it keeps no state of its own, so
        /// each instance behaves the same.
        /// </summary>
        public DelegateCommand SubmitCommand => new DelegateCommand(OnSubmitTapped);

        public DelegateCommand CancelCommand => new DelegateCommand(OnCancelTapped);

        private void OnCancelTapped()
        {
            _isClosedByButton = true;
            // The flag is set before raising RequestClose so that CanCloseDialog returns true for
            // this close; the caller receives false as the result.
            RequestClose?.Invoke(new DialogParameters { false });
        }

        private void OnSubmitTapped()
        {
            _isClosedByButton = true;
            RequestClose?.Invoke(new DialogParameters { true });
        }
        #endregion


        #region IDestructible Support

        public event Action<IDialogParameters> RequestClose;

        public bool CanCloseDialog()
        {
            return _isClosedByButton;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Reset on each open so that a close permitted in an earlier showing does not carry
            // over to this one.
            _isClosedByButton = false;
            var infoParams = parameters?.GetParameterValue<AlertDialogConfig>();
          
            if (infoParams != null)
            {
                InfoParams = infoParams;
                // OkLabel falls back to the localized "Btn_OK" text, while CancelLabel stays null
                // when the config supplies none.
                OkLabel = InfoParams?.OkLabel ?? Localizer.GetText("Btn_OK");
                CancelLabel = InfoParams?.CancelLabel;
            }
            else
            {
                // Set before the self-close so CanCloseDialog permits it; the empty parameters
                // carry no true/false result.
                _isClosedByButton = true;
                RequestClose?.Invoke(new DialogParameters());
            }
        } 
        #endregion
    }
}
