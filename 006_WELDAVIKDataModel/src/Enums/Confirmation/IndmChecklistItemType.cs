using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// IndmChecklistItemType
    /// </summary>
    public enum IndmChecklistItemType
    {
        /// <summary>
        /// Boolean
        /// </summary>
        [Description("IndmChecklistItemType_Boolean")]
        Boolean = 0,

        /// <summary>
        /// Liste
        /// </summary>
        [Description("IndmChecklistItemType_List")]
        List = 1,

        /// <summary>
        /// Nummerisch
        /// </summary>
        [Description("IndmChecklistItemType_Numeric")]
        Numeric = 2,

        /// <summary>
        /// Text
        /// </summary>
        [Description("IndmChecklistItemType_Text")]
        Text = 3,
    }
}
