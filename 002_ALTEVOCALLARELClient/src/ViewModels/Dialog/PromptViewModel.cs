/*
 * Backs a text-entry prompt dialog whose input is bound to TextValue. OnDialogOpened reads
 * PromptParams, fills both button labels with localized fallbacks and copies the header text.
 * Submit closes with true followed by the entered text, cancel with false alone. CanCloseDialog
 * allows a close only after a button tap has set the flag. Without PromptParams, the dialog
 * requests a close with empty parameters.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Styles;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using System;
using Prism.Navigation;
using Prism.Services;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Dialog
{
    public class PromptViewModel : BindableBase, IDialogAware
    {
        private bool _isClosedByButton;
        
        private PromptParams _promptParams;
        private string _headerText;
        private string _okLabel;
        private string _cancelLabel;
        private string _textValue;

        private ILocalizer Localizer { get; }

        #region Constructors

        public PromptViewModel(BaseServices baseServices)
        {
            Localizer = baseServices.Localizer;

        }

        #endregion

        #region Properties

        public PromptParams PromptParams 
        { 
            get { return _promptParams; } 
            set => SetProperty(ref _promptParams, value); 
        }

        public string HeaderText { get => _headerText; set => SetProperty(ref _headerText, value); }
        public string OkLabel { get => _okLabel; set => SetProperty(ref _okLabel, value); }
        public string CancelLabel { get => _cancelLabel; set => SetProperty(ref _cancelLabel, value); }
        public string TextValue { get => _textValue; set => SetProperty(ref _textValue, value); }

        #endregion

        #region Commands
        public DelegateCommand CancelCommand => new DelegateCommand(OnCancelTapped);
        public DelegateCommand SubmitCommand => new DelegateCommand(OnSubmitTapped);

        private void OnCancelTapped()
        {
            _isClosedByButton = true;
            // Cancel returns only false, with no text entry.
            RequestClose?.Invoke(new DialogParameters { false});
        }

        private void OnSubmitTapped()
        {
            _isClosedByButton = true;
            // The result is true followed by the text, with null replaced by an empty string; an
            // untouched input yields { true, "" }.
            RequestClose?.Invoke(new DialogParameters { true, (TextValue ?? "") });
        }
        #endregion

        #region Methods

        /// <summary>
        /// HeaderText is null when PromptParams or its Header is null.
        /// </summary>
        private void _SetHeader()
        {
            HeaderText = PromptParams?.Header;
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
            // Reset on each open so an earlier permitted close does not carry over.
            _isClosedByButton = false;
            var promptParams = parameters?.GetParameterValue<PromptParams>();
            
            if (promptParams != null)
            {
                PromptParams = promptParams;

                OkLabel = PromptParams?.OkLabel ?? Localizer.GetText("Btn_OK");
                // Unlike the OK label, cancel also falls back to localized text ("Btn_Cancel"), so
                // both buttons always get a label.
                CancelLabel = PromptParams?.CancelLabel ?? Localizer.GetText("Btn_Cancel");

                _SetHeader();
            }
            else
            {
                // Closes with empty parameters, so the caller gets no true/false result.
                RequestClose?.Invoke(new DialogParameters());
            }
        } 
        #endregion
    }
}
