namespace WELDAVIK.DataModel.Old.V2_38.Enums.Activity
{
    /// <summary>
    /// Zustand einer Aktivität
    /// </summary>
	public enum IndmActivityStatus
	{
        /// <summary>
        /// erstellt
        /// </summary>
        [System.ComponentModel.Description( "IndmActivityStatus_Created" )]
        Created    = 0,

        /// <summary>
        /// versendet
        /// </summary>
        [System.ComponentModel.Description( "IndmActivityStatus_Sent" )]
        Sent       = 1,

        /// <summary>
        /// erledigt
        /// </summary>
        [System.ComponentModel.Description( "IndmActivityStatus_Done" )]
        Done       = 2,
    }
}
