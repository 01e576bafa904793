/*
 * Usage scopes with Description keys. External is 0 and the default, Internal is 1 and Personal is
 * 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation
{
    public enum IndmUsageType
    {
        [Description("IndmUsageType_External")]
        External,
        [Description("IndmUsageType_Internal")]
        Internal,
        [Description("IndmUsageType_Personal")]
        Personal
    }
}
