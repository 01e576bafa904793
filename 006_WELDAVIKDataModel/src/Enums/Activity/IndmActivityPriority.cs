using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Activity
{
    /// <summary>
    /// indmActivityPriority
    /// </summary>
    public enum IndmActivityPriority
    {
        /// <summary>
        /// Low
        /// </summary>
        [Description("IndmActivityPriority_Low")]
        Low = 0,

        /// <summary>
        /// Medium
        /// </summary>
        [Description("IndmActivityPriority_Medium")]
        Medium = 1,

        /// <summary>
        /// High
        /// </summary>
        [Description("IndmActivityPriority_High")]
        High = 2,
    }
}
