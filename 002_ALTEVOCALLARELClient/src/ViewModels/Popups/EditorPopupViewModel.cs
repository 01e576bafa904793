/*
 * Backs a text-editing popup whose optional validation rule comes from EditorPopupParams.
 * OnNavigatedTo stores the parameters, attaches the rule to the EditorValue validatable object and
 * validates once. IsValid decides whether OkCommand can run. OK sends the text back with
 * TextAccepted true, and Cancel sends TextAccepted false with no text.
 */
using ALTEVO.CALLAREL.Client.Models.Dialogs;
using ALTEVO.CALLAREL.Client.Services;
using ALTEVO.CALLAREL.Client.Validations;
using Prism.Commands;

namespace ALTEVO.CALLAREL.Client.ViewModels.Popups
{
    public class EditorPopupViewModel : BasePopupViewModel
    {
        #region --- Private fields ---

        EditorPopupParams _pageParams;
        ValidatableObject<string> _editorValue = new ValidatableObject<string>();

        /// <summary>
        /// Starts false, so OK stays disabled until a validation has run and succeeded.
        /// </summary>
        bool _isValid;

        #endregion

        #region --- Properties ---

        public EditorPopupParams PageParams
        {
            get => _pageParams;
            set
            {
                SetProperty(ref _pageParams, value);
            }
        }

        public ValidatableObject<string> EditorValue
        {
            get => _editorValue;
            set
            {
                // Replacing the object through this setter drops any rule that OnNavigatedTo added
                // to the previous instance.
                SetProperty(ref _editorValue, value);
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                SetProperty(ref _isValid, value);
            }
        }




        #endregion

        #region --- Commands ---

        DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync<EditorPopupResult>(new EditorPopupResult { TextAccepted = false })));

        DelegateCommand _okCommand;
        public DelegateCommand OkCommand =>
            _okCommand ?? (_okCommand = new DelegateCommand(async () => await NavigationService.NavigateBackAsync<EditorPopupResult>(new EditorPopupResult { Text = EditorValue.Value, TextAccepted = true }))
            .ObservesCanExecute(() => IsValid));

        #endregion

        #region --- Validation commands ---

        DelegateCommand _validateEditorValueCommand;
        /// <summary>
        /// Re-runs every attached rule on the current value and updates IsValid with the result.
        /// </summary>
        public DelegateCommand ValidateEditorValueCommand =>
            _validateEditorValueCommand ?? (_validateEditorValueCommand = new DelegateCommand(() => _Validate()));


        #endregion

        public EditorPopupViewModel(BaseServices baseServices) : base(baseServices)
        {

        }

        #region --- Overrider ---

        public override void OnNavigatedTo(Prism.Navigation.INavigationParameters parameters)
        {
            var pageParams = NavigationService.GetParameterValue<EditorPopupParams>(parameters);
            if (pageParams == null)
            {
                // Without parameters no rule is attached, and IsValid keeps its previous value.
                return;
            }

            PageParams = pageParams;

            _AddValidations();

            // Validating right after attaching the rule sets the initial OK state for the starting
            // value.
            _Validate();
        }

        #endregion

        #region --- Private helpers ---

        private void _AddValidations()
        {
            if (PageParams.ValidationRule != null)
            {
                // A null rule is skipped, leaving EditorValue with whatever validations it already
                // had.
                EditorValue.Validations.Add(PageParams.ValidationRule);
            }
        }

        private void _Validate()
        {
            IsValid = _editorValue.Validate();
        }

        #endregion
    }
}
