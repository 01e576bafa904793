/*
 * Sort direction with an extra Unspecified value; Ascending is 0.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Settings
{
    public enum ListSortDirection
    {
        Ascending,
        Descending,
        Unspecified
    }
}
