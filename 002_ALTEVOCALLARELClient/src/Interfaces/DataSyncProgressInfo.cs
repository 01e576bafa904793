/*
 * Progress payload for the sync counter event: a stage name with nullable per-stage and overall
 * current and maximum counters.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public class DataSyncProgressInfo
    {
        public string CurrentStageName { get; set; }

        public int? CurrentStageProgress { get; set; }

        public int? MaxStageProgress { get; set; }

        public int? CurrentProgress { get; set; }

        public int? MaxProgress { get; set; }
    }
}
