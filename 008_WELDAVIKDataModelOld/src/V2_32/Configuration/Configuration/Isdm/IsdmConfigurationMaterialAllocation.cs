/*
 * Concrete material allocation that ties the Indm allocation fields to an
 * IsdmConfigurationMaterial through a serialized id and a navigation property that JSON ignores.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    public class IsdmConfigurationMaterialAllocation : Indm.IndmConfigurationMaterialAllocation
    {
        /// <summary>
        /// Relationship names the parent type and its IsdmConfigurationMaterialAllocations
        /// collection. This id, not the navigation property, is what JSON carries.
        /// </summary>
        [Relationship("IsdmConfigurationMaterial", "IsdmConfigurationMaterialAllocations")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationMaterialId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
    }
}
