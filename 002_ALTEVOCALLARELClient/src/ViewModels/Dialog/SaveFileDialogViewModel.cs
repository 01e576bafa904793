/*
 * Asks for a target name under which files are saved, either as a folder or as a zip archive.
 * OnDialogOpened takes a SaveFileConfig, sets the archive mode and proposed name, attaches a
 * file-name rule to TargetName and validates once. ValidateTargetNameCommand reruns validation,
 * and IsValid decides whether SubmitCommand can execute. Submit closes with true and a
 * SaveFileParams aimed at the downloads folder, with a cleaned name; cancel closes with false. The
 * label and message texts are computed from IsCreateZipFile and the runtime platform, and the
 * setter of IsCreateZipFile raises their change notices.
 */
using System;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.ViewModels.Dialog
{
    public class SaveFileDialogViewModel : BindableBase, IDialogAware
    {
        private bool _isClosedByButton;
        private string _okLabel;
        private string _cancelLabel;
        private bool _isCreateZipFile = false;
        private bool _isValid = false;
        private DelegateCommand _validateTargetNameCommand;

        private ILocalizer Localizer { get; }
        /// <summary>
        /// Holds the entered name together with its validation rules; created up front so bindings
        /// and _Validate never meet null.
        /// </summary>
        private ValidatableObject<string> _targetName = new ValidatableObject<string>();

        #region Constructors

        public SaveFileDialogViewModel(BaseServices baseServices)
        {
            Localizer = baseServices.Localizer;
        }

        #endregion

        #region Properties

        public string OkLabel { get => _okLabel; set => SetProperty(ref _okLabel, value); }
        public string CancelLabel { get => _cancelLabel; set => SetProperty(ref _cancelLabel, value); }
        /// <summary>
        /// Computed with no backing field; the IsCreateZipFile setter raises its change notice.
        /// </summary>
        public string TargetLabelText => IsCreateZipFile ? Localizer.GetText("Lbl_SaveFilesArchiveName") : Localizer.GetText("Lbl_SaveFilesFolderName");
        public string Message 
        {
            get 
            {
                // iOS and UWP each get their own message keys; every other platform uses the
                // generic pair below.
                if (Device.RuntimePlatform == "iOS")
                {
                    return IsCreateZipFile ? Localizer.GetText("Lbl_MessageSaveFilesArchiveNameiOS") : Localizer.GetText("Lbl_MessageSaveFilesFolderNameiOS");
                }
                else if (Device.RuntimePlatform == "UWP")
                {
	                return IsCreateZipFile
		                ? Localizer.GetText("Lbl_MessageSaveFilesArchiveNameUWP")
		                : Localizer.GetText("Lbl_MessageSaveFilesFolderNameUWP");
                }

                return IsCreateZipFile ? Localizer.GetText("Lbl_MessageSaveFilesArchiveName") : Localizer.GetText("Lbl_MessageSaveFilesFolderName");
            }
        }
        public ValidatableObject<string> TargetName { get => _targetName; set => SetProperty(ref _targetName, value); }
        public bool IsCreateZipFile 
        { 
            get => _isCreateZipFile; 
            set 
            {
                // SetProperty notifies only on a real change, but the two dependent notices are
                // raised on every set.
                SetProperty(ref _isCreateZipFile, value);
                RaisePropertyChanged(nameof(TargetLabelText));
                RaisePropertyChanged(nameof(Message));
            }
        }
        public bool IsValid { get => _isValid; set => SetProperty(ref _isValid, value); }
        #endregion

        #region Commands

        public DelegateCommand CancelCommand => new DelegateCommand(OnCancelTapped);
        /// <summary>
        /// Built anew on each read. ObservesProperty re-queries CanExecute whenever IsValid
        /// changes, so the bound button enables once a validation passes.
        /// </summary>
        public DelegateCommand SubmitCommand => new DelegateCommand(OnSubmitTapped, () => IsValid).ObservesProperty(() => IsValid);
        public DelegateCommand ValidateTargetNameCommand => _validateTargetNameCommand ?? (_validateTargetNameCommand = new DelegateCommand(_Validate));

        private void _Validate()
        {
             // The result of the last validation becomes IsValid and so gates SubmitCommand.
             IsValid = TargetName.Validate();
        }

        private void OnCancelTapped()
        {
            _isClosedByButton = true;
            RequestClose?.Invoke(new DialogParameters { false });
        }

        private void OnSubmitTapped()
        {
            _isClosedByButton = true;
            // IsDirectory is the inverse of the archive mode: IsCreateZipFile true gives
            // IsDirectory false. The name passes through ToCleanFileName before it is returned.
            RequestClose?.Invoke(new DialogParameters { true, 
                new SaveFileParams { IsInDownloadsFolder = true, IsDirectory = !IsCreateZipFile, TargetName = TargetName.Value.ToCleanFileName() }});           
        }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches the invalid-characters rule with its localized message; OnDialogOpened calls it
        /// before the first validation.
        /// </summary>
        private void _AddValidations()
        {
            TargetName.Validations.Add(new IsValidFileNameRule()
            { ValidationMessage = Localizer.GetText("Vld_TargetNameInvalidChars") });
        }
        #endregion

        #region IDestructible Support

        public event System.Action<IDialogParameters> RequestClose;

        public bool CanCloseDialog()
        {
            return _isClosedByButton;
        }

        public void OnDialogClosed()
        {

        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            _isClosedByButton = false;
            var spo = parameters?.GetParameterValue<SaveFileConfig>();

            if (spo != null)
            {
                // Set first so TargetLabelText and Message notify for the configured mode.
                IsCreateZipFile = !spo.IsDirectory;
                TargetName.Value = spo.ProposedTargetName;
                // Rules are attached before _Validate so the first check applies them. Validating
                // the proposed name right away sets whether Submit starts enabled.
                _AddValidations();
                _Validate();
            }
            else
            {
                // Closes with empty parameters and no result; the flag stays false.
                RequestClose?.Invoke(new DialogParameters());
            }
        } 
        #endregion

    }
}
