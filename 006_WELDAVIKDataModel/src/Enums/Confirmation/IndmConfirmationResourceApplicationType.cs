using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// IndmConfirmationResourceApplicationType
    /// </summary>
    public enum IndmConfirmationResourceApplicationType
    {
        /// <summary>
        ///Personen
        /// </summary>
        [Description("IndmConfirmationResourceApplicationType_Person")]
        Person = 0,

        /// <summary>
        /// Artikel
        /// </summary>
        [Description("IndmConfirmationResourceApplicationType_Article")]
        Article = 1,

        /// <summary>
        /// Kosten
        /// </summary>
        [Description("IndmConfirmationResourceApplicationType_Costs")]
        Costs = 2,
    }
}
