/*
 * Carries the editor popup's outcome: the entered text and whether it was accepted.
 */
namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class EditorPopupResult
    {
        #region Public Properties

        public string Text { get; set; }
        public bool TextAccepted { get; set; }
        #endregion Public Properties
    }
}
