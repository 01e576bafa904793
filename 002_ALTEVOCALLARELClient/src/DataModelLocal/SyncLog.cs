using System;
using ALTEVO.CALLAREL.Client.DataAccess;

namespace ALTEVO.CALLAREL.Client.DataModelLocal
{
    /// <summary>
    /// Last sync times of a synced table.
    /// </summary>
    public class SyncLog : EntityData
    {
        public string TableName { get; set; }
        public DateTimeOffset? LastSyncStart { get; set; }
        public DateTimeOffset? LastSyncEnd { get; set; }
        public DateTimeOffset? MaxUpdatedAt { get; set; }
    }
}
