/*
 * Lists three time entry kinds, CheckIn, CheckOut and PauseIndication, each carrying a Description
 * key string.
 */
namespace WELDAVIK.DataModel.Old.V2_37.Enums.Time
{
    /// <summary>
    /// Explicit values 0 to 2 survive member reordering; default(IndmTimeType) is CheckIn, because
    /// that member equals 0.
    /// </summary>
    public enum IndmTimeType
    {
        /// <summary>
        /// CheckIn
        /// </summary>
        [System.ComponentModel.Description("IndmTimeType_CheckIn")]
        CheckIn    = 0,

        /// <summary>
        /// CheckOut
        /// </summary>
        [System.ComponentModel.Description("IndmTimeType_CheckOut")]
        CheckOut    = 1,

        /// <summary>
        /// PauseIndication
        /// </summary>
        [System.ComponentModel.Description("IndmTimeType_PauseIndication")]
        PauseIndication    = 2,
    }
}
