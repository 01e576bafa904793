using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// Produktivität
    /// </summary>
    public enum IndmConfirmationType
    {
        /// <summary>
        /// Productive
        /// </summary>
        [Description("IndmConfirmationType_Productive")]
        Productive = 0,

        /// <summary>
        /// Unproductive
        /// </summary>
        [Description("IndmConfirmationType_NonProductive")]
        NonProductive = 1,
    }
}
