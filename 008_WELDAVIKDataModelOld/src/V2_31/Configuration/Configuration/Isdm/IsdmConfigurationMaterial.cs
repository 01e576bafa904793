using System.Collections.Generic;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Materials
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationMaterial : IndmConfigurationMaterial
    {
        /// <summary>
        /// Foreign key for the configuration header.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationMaterials")]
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

        /// <summary>
        /// Material allocations
        /// </summary>
        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();
    }
}
