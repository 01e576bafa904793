/*
 * Abstract service code resource carrying one enum kind, which the constructor sets to
 * ConditionCode.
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
    public abstract class IndmConfigurationServiceCode : GedmResource
    {
        protected IndmConfigurationServiceCode()
        {
            IndmServiceCodeType = IndmServiceCodeType.ConditionCode;
        }

        /// <summary>
        /// StringEnumConverter serializes the member by name, so the JSON holds text such as
        /// ConditionCode instead of a number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmServiceCodeType IndmServiceCodeType { get; set; }
    }
}
