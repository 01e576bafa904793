using Newtonsoft.Json;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Cost types
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationCostType : IndmConfigurationCostType
    {
        /// <summary>
        /// Foreign key for the configuration header.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationCostTypes")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Configuration Header
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [JsonIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
