using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// IndmConfirmationStatus
    /// </summary>
    public enum IndmConfirmationStatus
    {
        /// <summary>
        /// Created
        /// </summary>
        [Description("IndmConfirmationStatus_Created")]
        Created = 0,

        /// <summary>
        /// Started
        /// </summary>
        [Description("IndmConfirmationStatus_Started")]
        Started = 1,

        /// <summary>
        /// Finished
        /// </summary>
        [Description("IndmConfirmationStatus_Finished")]
        Finished = 2,

        /// <summary>
        /// Rejected
        /// </summary>
        [Description("IndmConfirmationStatus_Rejected")]
        Rejected = 3,

        /// <summary>
        /// Impediment
        /// </summary>
        [Description("IndmConfirmationStatus_Impediment")]
        Impediment = 4,
    }
}
