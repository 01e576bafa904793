/*
 * Service code kinds numbered 0 to 4. Each Description stores a resource member's name through
 * nameof, so removing that member stops the build.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    public enum IndmServiceCodeType
    {
        /// <summary>
        /// Being 0, ConditionCode is what an unassigned field of this type holds.
        /// </summary>
        [Description(nameof(Resources.Strings.IndmServiceCodeType_ConditionCode))]
        ConditionCode = 0,

        [Description(nameof(Resources.Strings.IndmServiceCodeType_ConditionCodeExtended))]
        ConditionCodeExtended = 1,

        [Description(nameof(Resources.Strings.IndmServiceCodeType_ErrorCode))]
        ErrorCode = 2,

        [Description(nameof(Resources.Strings.IndmServiceCodeType_RepairCode))]
        RepairCode = 3,

        [Description(nameof(Resources.Strings.IndmServiceCodeType_SymptomCode))]
        SymptomCode = 4,
    }
}
