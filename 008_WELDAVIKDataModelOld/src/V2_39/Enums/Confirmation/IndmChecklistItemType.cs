namespace WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation
{
    /// <summary>
    /// Type des Prüfungs- Punktes
    /// </summary>
    public enum IndmChecklistItemType
    {
        /// <summary>
        /// Boolean
        /// </summary>
        [System.ComponentModel.Description("IndmChecklistItemType_Boolean")]
        Boolean = 0,
        /// <summary>
        /// List
        /// </summary>
        [System.ComponentModel.Description("IndmChecklistItemType_List")]
        List = 1,
        /// <summary>
        /// Numeric
        /// </summary>
        [System.ComponentModel.Description("IndmChecklistItemType_Numeric")]
        Numeric = 2,
        /// <summary>
        /// Text
        /// </summary>
        [System.ComponentModel.Description("IndmChecklistItemType_Text")]
        Text = 3,
    }
}
