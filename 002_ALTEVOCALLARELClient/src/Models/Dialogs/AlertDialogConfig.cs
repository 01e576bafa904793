/*
 * Holds the texts for an alert dialog: title, message, and the labels of its confirm and cancel
 * buttons.
 */
namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class AlertDialogConfig
    {
        #region Public Properties

        public string Title { get; set; }
        public string Message { get; set; }
        public string OkLabel { get; set; }
        public string CancelLabel { get; set; }
        #endregion Public Properties
    }
}
