/*
 * Activity priorities with Description keys. Low is 0 and so the default, rising to Medium 1 and
 * High 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_36.Enums.Activity
{
    public enum IndmActivityPriority
    {
        [Description("IndmActivityPriority_Low")]
        Low,
        [Description("IndmActivityPriority_Medium")]
        Medium,
        [Description("IndmActivityPriority_High")]
        High
    }
}
