/*
 * Carries the texts for a text-editor popup plus an optional validation rule over the entered
 * string, as plain settable properties with no defaults.
 */
using ALTEVO.CALLAREL.Client.Validations;

namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class EditorPopupParams
    {
        #region Public Properties

        public string Title { get; set; }
        public string EditorLabel { get; set; }
        public string EditorHelperText { get; set; }
        public string OkButtonLabel { get; set; }
        public string CancelButtonLabel { get; set; }
        public IValidationRule<string> ValidationRule { get; set; }

        #endregion Public Properties
    }
}
