using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Activity
{
    /// <summary>
    /// indmActivityStatus
    /// </summary>
    public enum IndmActivityStatus
    {
        /// <summary>
        /// Created
        /// </summary>
        [Description("IndmActivityStatus_Created")]
        Created = 0,

        /// <summary>
        /// Sent
        /// </summary>
        [Description("IndmActivityStatus_Sent")]
        Sent = 1,

        /// <summary>
        /// Done
        /// </summary>
        [Description("IndmActivityStatus_Done")]
        Done = 2,
    }
}
