/*
 * Five service code kinds with Description keys. Implicit values run from ConditionCode 0 to
 * SymptomCode 4, so inserting a member shifts every later number.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation
{
    public enum IndmServiceCodeType
    {
        [Description("IndmServiceCodeType_ConditionCode")]
        ConditionCode,
        [Description("IndmServiceCodeType_ConditionCodeExtended")]
        ConditionCodeExtended,
        [Description("IndmServiceCodeType_ErrorCode")]
        ErrorCode,
        [Description("IndmServiceCodeType_RepairCode")]
        RepairCode,
        [Description("IndmServiceCodeType_SymptomCode")]
        SymptomCode
    }
}
