/*
 * Describes a text prompt: header, title, message, button labels and the Xamarin.Forms Keyboard
 * used for input, all as plain settable properties.
 */
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class PromptParams
    {
        #region Public Properties

        public string Header { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkLabel { get; set; }
        public string CancelLabel { get; set; }
        public Keyboard Keyboard { get; set; }
        #endregion Public Properties
    }
}
