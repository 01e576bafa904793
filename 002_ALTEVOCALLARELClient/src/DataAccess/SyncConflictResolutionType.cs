/*
 * Lists how a sync conflict is settled: client, server or user.
 */
namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public enum SyncConflictResolutionType
    {
        ClientWins = 0,
        ServerWins = 1,
        UserDecides = 2
    }
}
