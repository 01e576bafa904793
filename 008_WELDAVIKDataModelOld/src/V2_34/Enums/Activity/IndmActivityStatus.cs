/*
 * Three activity states with Description keys, numbered by declaration order: Created 0, Sent 1,
 * Done 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Activity
{
    public enum IndmActivityStatus
    {
        [Description("IndmActivityStatus_Created")]
        Created,
        [Description("IndmActivityStatus_Sent")]
        Sent,
        [Description("IndmActivityStatus_Done")]
        Done
    }
}
