using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// Auftraggrundlage
    /// </summary>
    public enum IndmConfirmationOrderApplicationType
    {
        /// <summary>
        /// Projekt
        /// </summary>
        [Description("IndmConfirmationOrderApplicationType_Project")]
        Project = 0,

        /// <summary>
        /// Serviceauftag
        /// </summary>
        [Description("IndmConfirmationOrderApplicationType_ServiceOrder")]
        ServiceOrder = 1,

        /// <summary>
        /// Wareneingang
        /// </summary>
        [Description("IndmConfirmationOrderApplicationType_GoodsReceipt")]
        GoodsReceipt = 2,
    }
}
