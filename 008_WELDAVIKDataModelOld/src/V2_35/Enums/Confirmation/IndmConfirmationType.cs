/*
 * Two confirmation kinds with Description keys. Productive is 0 and the default; NonProductive is
 * 1.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation
{
    public enum IndmConfirmationType
    {
        [Description("IndmConfirmationType_Productive")]
        Productive,
        [Description("IndmConfirmationType_NonProductive")]
        NonProductive
    }
}
