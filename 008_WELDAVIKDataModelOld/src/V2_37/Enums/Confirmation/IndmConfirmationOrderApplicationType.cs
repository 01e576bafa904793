namespace WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation
{
    /// <summary>
    /// Applikationstypen auf Anhangszulassung
    /// </summary>
    public enum IndmConfirmationOrderApplicationType
    {
        /// <summary>
        /// Projekt
        /// </summary>
        [System.ComponentModel.Description("IndmConfirmationOrderApplicationType_Project")]
        Project = 0,
        /// <summary>
        /// Serviceauftrag
        /// </summary>
        [System.ComponentModel.Description("IndmConfirmationOrderApplicationType_ServiceOrder")]
        ServiceOrder = 1,
        /// <summary>
        /// Wareneingang
        /// </summary>
        [System.ComponentModel.Description("IndmConfirmationOrderApplicationType_GoodsReceipt")]
        GoodsReceipt = 2,
    }
}
