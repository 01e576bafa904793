/*
 * Gives the inherited cost type a back-link to the IsdmConfigurationHeader that lists it.
 */
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm {
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationCostType : IndmConfigurationCostType {
        /// <summary>
        /// Owner key; the Relationship attribute points at
        /// IsdmConfigurationHeader.IsdmConfigurationCostTypes.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationCostTypes))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Owner object, kept out of Newtonsoft.Json output so serialization stops at the key.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
