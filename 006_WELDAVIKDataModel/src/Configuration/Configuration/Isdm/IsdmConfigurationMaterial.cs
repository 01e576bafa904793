/*
 * Material configuration entry that belongs to one IsdmConfigurationHeader through a string id and
 * a navigation object. It also parents its own allocation list. The navigation object is excluded
 * from JSON, comparison, export and navigation, so serializing a header does not cycle back up to
 * it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [AllowPartial]
    [RemovalCheck]
    [MappingIgnore]
    public class IsdmConfigurationMaterial : IndmConfigurationMaterial
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationMaterials")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// This list starts empty and is not virtual, unlike the header's collections. Each
        /// allocation links back here through its IsdmConfigurationMaterialId.
        /// </summary>
        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();
    }
}
