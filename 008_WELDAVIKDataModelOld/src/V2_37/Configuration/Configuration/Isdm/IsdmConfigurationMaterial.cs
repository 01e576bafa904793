/*
 * Attaches an inherited material to its owning IsdmConfigurationHeader and gives it its own list
 * of allocations, a second level below the header.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]  [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationMaterial : IndmConfigurationMaterial
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationMaterials")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        [JsonIgnore] [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// Starts empty and, unlike the header's collections, is not virtual; each allocation
        /// points back here through IsdmConfigurationMaterialId.
        /// </summary>
        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();
    }
}
