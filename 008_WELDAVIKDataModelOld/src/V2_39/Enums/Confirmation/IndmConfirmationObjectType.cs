namespace WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation
{
    /// <summary>
    /// Aufwands oder Verbrauchsarten
    /// </summary>
    public enum IndmConfirmationObjectType
    {
        /// <summary>
        /// Soll
        /// </summary>
        [System.ComponentModel.Description("IndmConfirmationObjectType_Plan")]
        Plan = 0,
        /// <summary>
        /// Ist
        /// </summary>
        [System.ComponentModel.Description("IndmConfirmationObjectType_Actual")]
        Actual = 1,
        /// <summary>
        /// Rest (RWB)
        /// </summary>
        [System.ComponentModel.Description("IndmConfirmationObjectType_Residual")]
        Residual = 2,
    }
}
