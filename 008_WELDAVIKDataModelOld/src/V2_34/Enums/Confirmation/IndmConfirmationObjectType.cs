/*
 * Confirmation object kinds with Description keys, numbered by declaration order: Plan 0, Actual
 * 1, Residual 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation
{
    public enum IndmConfirmationObjectType
    {
        [Description("IndmConfirmationObjectType_Plan")]
        Plan,
        [Description("IndmConfirmationObjectType_Actual")]
        Actual,
        [Description("IndmConfirmationObjectType_Residual")]
        Residual
    }
}
