/*
 * Extends the Indm material allocation with the key and object of its parent
 * IsdmConfigurationMaterial, which lists it in IsdmConfigurationMaterialAllocations; unlike the
 * header-level entities, it carries no RemovalCheck.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    public class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
    {
        [Relationship("IsdmConfigurationMaterial", "IsdmConfigurationMaterialAllocations")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationMaterialId { get; set; }

        /// <summary>
        /// Kept out of JSON, so a material's allocations do not write their material again.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
    }
}
