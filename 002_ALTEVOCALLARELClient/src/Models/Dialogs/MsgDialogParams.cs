/*
 * Bundles a message dialog's title, message, button labels, an optional exception and its
 * MsgDialogType, as plain auto-properties without defaults.
 */
using System;

namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public class MsgDialogParams
    {
        #region Public Properties

        public string Title { get; set; }
        public string Message { get; set; }
        public string OkLabel { get; set; }
        public string CancelLabel { get; set; }
        public Exception Exception { get; set; }
        public MsgDialogType MessageType { get; set; }

        #endregion Public Properties
    }
}
