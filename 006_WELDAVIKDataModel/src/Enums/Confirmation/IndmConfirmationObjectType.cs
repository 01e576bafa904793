using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// IndmConfirmationObjectType
    /// </summary>
    public enum IndmConfirmationObjectType
    {
        /// <summary>
        /// Plan
        /// </summary>
        [Description("IndmConfirmationObjectType_Plan")]
        Plan = 0,

        /// <summary>
        /// Actual
        /// </summary>
        [Description("IndmConfirmationObjectType_Actual")]
        Actual = 1,

        /// <summary>
        /// Residual
        /// </summary>
        [Description("IndmConfirmationObjectType_Residual")]
        Residual = 2,
    }
}
