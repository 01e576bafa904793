/*
 * Lists message dialog kinds; Exception is separate from Error and is the zero default.
 */
namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public enum MsgDialogType
    {
        Exception,
        Error,
        Info,
        Warning,
        Success
    }
}
