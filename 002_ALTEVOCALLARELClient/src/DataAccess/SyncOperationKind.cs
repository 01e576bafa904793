/*
 * Distinguishes the two sync operations, purge and pull.
 */
namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public enum SyncOperationKind
    {
        Purge,
        Pull
    }
}
