/*
 * Abstract status resource that pairs an application type with a status type string. The
 * constructor sets the application type to Project and the status type to empty text. The enum is
 * serialized by name through StringEnumConverter.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public abstract class IndmConfigurationStatus : GedmResource
    {
        protected IndmConfigurationStatus()
        {
            IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmStatusType = string.Empty;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType { get; set; }
        public string IndmStatusType { get; set; }
    }
}
