/*
 * Abstract service-code record that adds one enum, set by the constructor and written to JSON by
 * member name.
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
    public abstract class IndmConfigurationServiceCode : GedmResource, IConfigurationData
    {
        protected IndmConfigurationServiceCode()
        {
            // The property has the same name as its enum type, and C# still resolves the right
            // side to the enum member ConditionCode.
            IndmServiceCodeType = IndmServiceCodeType.ConditionCode;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmServiceCodeType IndmServiceCodeType
        {
            get;
            set;
        }
    }
}
