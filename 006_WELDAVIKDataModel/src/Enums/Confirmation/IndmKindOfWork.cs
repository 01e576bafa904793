using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// Arbeitszeitart
    /// </summary>
    public enum IndmKindOfWork
    {
        /// <summary>
        /// Arbeitszeit
        /// </summary>
        [Description("IndmKindOfWork_Worktime")]
        Worktime = 0,

        /// <summary>
        /// Arbeitsende
        /// </summary>
        [Description("IndmKindOfWork_Departure")]
        Departure = 1,

        /// <summary>
        /// Pause
        /// </summary>
        [Description("IndmKindOfWork_Break")]
        Break = 2,

        /// <summary>
        /// Arbeitsbeginn
        /// </summary>
        [Description("IndmKindOfWork_Arrival")]
        Arrival = 3,
    }
}
