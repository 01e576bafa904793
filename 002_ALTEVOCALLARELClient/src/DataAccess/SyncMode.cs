/*
 * Chooses between incremental and full sync; Incremental is zero.
 */
namespace ALTEVO.CALLAREL.Client.DataAccess
{
    public enum SyncMode
    {
        Incremental = 0,
        Full = 1
    }
}
