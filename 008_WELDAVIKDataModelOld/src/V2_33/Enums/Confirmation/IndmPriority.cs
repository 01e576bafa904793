/*
 * Priority levels with Description keys. NotSet is 0 and so the default, then High is 1, Medium 2
 * and Low 3.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_33.Enums.Confirmation
{
    public enum IndmPriority
    {
        [Description("IndmPriority_NotSet")]
        NotSet,
        [Description("IndmPriority_High")]
        High,
        [Description("IndmPriority_Medium")]
        Medium,
        [Description("IndmPriority_Low")]
        Low
    }
}
