/*
 * Time sync statuses with explicit numbers 0 to 3; each Description holds a resource key name from
 * nameof.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.Time
{
    public enum IndmTimeSyncStatus
    {
        /// <summary>
        /// Offline is 0, the value any unset field of this type starts with.
        /// </summary>
        [Description(nameof(Resources.Strings.IndmTimeSyncStatus_Offline))]
        Offline = 0,

        [Description(nameof(Resources.Strings.IndmTimeSyncStatus_Sent))]
        Sent = 1,

        [Description(nameof(Resources.Strings.IndmTimeSyncStatus_Processed))]
        Processed = 2,

        [Description(nameof(Resources.Strings.IndmTimeSyncStatus_Failed))]
        Failed = 3,
    }
}
