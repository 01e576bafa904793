/*
 * Abstract status resource with an application-type enum, which defaults to Project, and a
 * status-type string, which defaults to empty. Only derived types can construct it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationStatus : GedmResource
    {
        protected IndmConfigurationStatus()
        {
            IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmStatusType = string.Empty;
        }

        /// <summary>
        /// StringEnumConverter writes the enum name, so renaming a member of
        /// IndmConfirmationOrderApplicationType changes the JSON text.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }
        public string IndmStatusType { get; set; }
    }
}
