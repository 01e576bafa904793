/*
 * Priority levels with fixed numbers, each Description holding a resource key name made by nameof
 * rather than display text. Sorting by value gives NotSet, High, Medium, then Low.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    public enum IndmPriority
    {
        [Description(nameof(Resources.Strings.IndmPriority_NotSet))]
        NotSet = 0,
        
        [Description(nameof(Resources.Strings.IndmPriority_High))]
        High = 1,

        [Description(nameof(Resources.Strings.IndmPriority_Medium))]
        Medium = 2,

        [Description(nameof(Resources.Strings.IndmPriority_Low))]
        Low = 3,
    }
}
