/*
 * Working time state, declared in order: scheduled, started, finished.
 */
namespace ALTEVO.CALLAREL.Client.Models
{
    public enum WorkingTimeStatus
    {
        Scheduled,
        Started,
        Finished
    }
}
