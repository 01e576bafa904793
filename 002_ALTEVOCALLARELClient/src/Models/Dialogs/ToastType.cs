/*
 * Lists toast notification kinds; Custom is first, so it is the default.
 */
namespace ALTEVO.CALLAREL.Client.Models.Dialogs
{
    public enum ToastType
    {
        Custom,
        Error,
        Info,
        Success,
        Warning
    }
}
