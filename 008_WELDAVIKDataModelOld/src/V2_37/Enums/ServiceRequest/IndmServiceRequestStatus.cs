namespace WELDAVIK.DataModel.Old.V2_37.Enums.ServiceRequest
{
    /// <summary>
    /// Zustand eines Serviceauftrags
    /// </summary>
    public enum IndmServiceRequestStatus
    {
        /// <summary>
        /// erstellt
        /// </summary>
        [System.ComponentModel.Description("IndmServiceRequestStatus_Created")]
        Created  = 0,

        /// <summary>
        /// versendet
        /// </summary>
        [System.ComponentModel.Description("IndmServiceRequestStatus_Sent")]
        Sent     = 1,

        /// <summary>
        /// erledigt
        /// </summary>
        [System.ComponentModel.Description("IndmServiceRequestStatus_Finished")]
        Finished = 2,
    }
}
