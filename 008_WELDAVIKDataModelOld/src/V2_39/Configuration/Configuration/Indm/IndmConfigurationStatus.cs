/*
 * Abstract status resource on GedmResource pairing an application type enum with a status type
 * string.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public abstract class IndmConfigurationStatus : GedmResource,
        IConfigurationData
    {
        protected IndmConfigurationStatus()
        {
            // A new status defaults to the Project application type and to an empty status type
            // string instead of null.
            IndmApplicationType = IndmConfirmationOrderApplicationType.Project;
            IndmStatusType = string.Empty;
        }

        /// <summary>
        /// Serialized by name through StringEnumConverter.
        /// </summary>
        [JsonConverter(
   typeof(StringEnumConverter))]
        public IndmConfirmationOrderApplicationType IndmApplicationType {
            get;
            set;
        }

        public string IndmStatusType {
            get;
            set;
        }
    }
}
