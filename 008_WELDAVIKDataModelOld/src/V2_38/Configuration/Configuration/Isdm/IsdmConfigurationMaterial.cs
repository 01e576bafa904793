/*
 * Extends the Indm material with a back link to its IsdmConfigurationHeader and its own list of
 * IsdmConfigurationMaterialAllocation children, making it a second level in the header tree.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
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
        /// Not virtual and not JsonIgnore'd, unlike the header link; it starts empty, and each
        /// allocation points back through IsdmConfigurationMaterialId.
        /// </summary>
        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();
    }
}
