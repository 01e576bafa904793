/*
 * Abstract service code resource with one enum, IndmServiceCodeType. The constructor sets it to
 * ConditionCode rather than leaving it at the enum's zero value, and StringEnumConverter writes it
 * to JSON as its member name.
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
    public abstract class IndmConfigurationServiceCode : GedmResource
    {
        protected IndmConfigurationServiceCode()
        {
            IndmServiceCodeType = IndmServiceCodeType.ConditionCode;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmServiceCodeType IndmServiceCodeType { get; set; }
    }
}
