namespace WELDAVIK.DataModel.Old.V2_39.Enums.Time
{
    /// <summary>
    /// Zustand einer IndmTimeSync
    /// </summary>
    public enum IndmTimeSyncStatus
    {
        /// <summary>
        /// Offline
        /// </summary>
        [System.ComponentModel.Description("IndmTimeSyncStatus_Offline")]
        Offline  = 0,

        /// <summary>
        /// Sent
        /// </summary>
        [System.ComponentModel.Description("IndmTimeSyncStatus_Sent")]
        Sent    = 1,

        /// <summary>
        /// Processed
        /// </summary>
        [System.ComponentModel.Description("IndmTimeSyncStatus_Processed")]
        Processed = 2,

        /// <summary>
        /// Failed
        /// </summary>
        [System.ComponentModel.Description("IndmTimeSyncStatus_Failed")]
        Failed = 3,

    }
}
