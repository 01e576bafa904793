/*
 * Four bound kinds: Open, Closed, and combinations OpenClosed, ClosedOpen.
 */
namespace ALTEVO.CALLAREL.Client.Validations
{
    public enum Range
    {
        Open,
        Closed,
        OpenClosed,
        ClosedOpen
    } 
}
