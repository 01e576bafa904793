namespace WELDAVIK.DataModel.Old.V2_37.Enums.VacationRequest
{
    /// <summary>
    /// Dauer der Urlaubszeit
    /// </summary>
    public enum IndmDurationType
    {
        /// <summary>
        /// ganztags
        /// </summary>
        [System.ComponentModel.Description( "IndmDurationType_Allday" )]
        Allday = 0,

        /// <summary>
        /// vormittag
        /// </summary>
        [System.ComponentModel.Description( "IndmDurationType_Morning" )]
        Morning = 1,

        /// <summary>
        /// nachmittag
        /// </summary>
        [System.ComponentModel.Description( "IndmDurationType_Afternoon" )]
        Afternoon = 2,
    }
}
