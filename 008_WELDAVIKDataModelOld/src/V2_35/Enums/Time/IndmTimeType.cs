/*
 * Time entry kinds with Description keys, numbered by declaration order: CheckIn 0, CheckOut 1,
 * PauseIndication 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_35.Enums.Time
{
    public enum IndmTimeType
    {
        [Description("IndmTimeType_CheckIn")]
        CheckIn,
        [Description("IndmTimeType_CheckOut")]
        CheckOut,
        [Description("IndmTimeType_PauseIndication")]
        PauseIndication
    }
}
