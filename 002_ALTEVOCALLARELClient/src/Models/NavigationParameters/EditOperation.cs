/*
 * Result of an edit, passed as a navigation parameter; None is the zero default.
 */
namespace ALTEVO.CALLAREL.Client.Models.NavigationParameters
{
    public enum EditOperation
    {
        None,
        Added,
        Modified
    }
}
