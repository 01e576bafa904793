namespace WELDAVIK.DataModel.Old.V2_39.Enums.VacationRequest
{
    /// <summary>
    /// Zustand einer Urlaubszeit
    /// </summary>
    public enum IndmVacationRequestState
    {
        /// <summary>
        /// erstellt
        /// </summary>
        [System.ComponentModel.Description("IndmVacationRequestState_Created")]
        Created = 0,

        /// <summary>
        /// beantragt
        /// </summary>
        [System.ComponentModel.Description("IndmVacationRequestState_Sent")]
        Sent = 1,

        /// <summary>
        /// genehmigt
        /// </summary>
        [System.ComponentModel.Description("IndmVacationRequestState_Approved")]
        Approved = 2,

        /// <summary>
        /// abgelehnt
        /// </summary>
        [System.ComponentModel.Description("IndmVacationRequestState_Rejected")]
        Rejected = 3,

        /// <summary>
        /// Stornierung beantragt
        /// </summary>
        [System.ComponentModel.Description("IndmVacationRequestState_CancelRequested")]
        CancelRequested = 4,

        /// <summary>
        /// storniert
        /// </summary>
        [System.ComponentModel.Description("IndmVacationRequestState_Canceled")]
        Canceled = 5,
    }
}
