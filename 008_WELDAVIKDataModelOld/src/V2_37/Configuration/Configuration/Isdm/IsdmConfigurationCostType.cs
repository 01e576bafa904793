/*
 * Links an inherited cost type to the IsdmConfigurationHeader that lists it in
 * IsdmConfigurationCostTypes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")] [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationCostType : IndmConfigurationCostType
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationCostTypes")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        /// <summary>
        /// Kept out of JSON so that a serialized header is not written again inside each cost type.
        /// </summary>
        [JsonIgnore][NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
