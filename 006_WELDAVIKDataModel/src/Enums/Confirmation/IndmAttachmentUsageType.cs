using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// IndmAttachmentUsageType
    /// </summary>
    public enum IndmAttachmentUsageType
    {
        /// <summary>
        /// External
        /// </summary>
        [Description("IndmAttachmentUsageType_External")]
        External = 0,

        /// <summary>
        /// Internal
        /// </summary>
        [Description("IndmAttachmentUsageType_Internal")]
        Internal = 1,

        /// <summary>
        /// Personal
        /// </summary>
        [Description("IndmAttachmentUsageType_Personal")]
        Personal = 2,
    }
}
