/*
 * Four sync states with Description keys. Offline is 0, so a new or unset value reads Offline;
 * Failed is 3.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Time
{
    public enum IndmTimeSyncStatus
    {
        [Description("IndmTimeSyncStatus_Offline")]
        Offline,
        [Description("IndmTimeSyncStatus_Sent")]
        Sent,
        [Description("IndmTimeSyncStatus_Processed")]
        Processed,
        [Description("IndmTimeSyncStatus_Failed")]
        Failed
    }
}
