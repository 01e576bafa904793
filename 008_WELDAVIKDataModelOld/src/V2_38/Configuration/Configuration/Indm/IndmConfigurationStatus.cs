/*
 * Abstract status record holding an application type, which defaults to Project and is written to
 * JSON by member name. It also holds a status-type string that defaults to empty and has no fixed
 * set of values here.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_38.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationStatus : GedmResource, IConfigurationData
    {
        protected IndmConfigurationStatus()
        {
            IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmStatusType = string.Empty;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType
        {
            get;
            set;
        }

        public string IndmStatusType
        {
            get;
            set;
        }
    }
}
