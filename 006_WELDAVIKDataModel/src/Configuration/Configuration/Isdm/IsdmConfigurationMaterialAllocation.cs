/*
 * Material allocation that belongs to one IsdmConfigurationMaterial. Its id's Relationship
 * attribute names that material's IsdmConfigurationMaterialAllocations collection. The
 * back-pointer object is kept out of JSON, comparison, export and navigation. Unlike its parent,
 * it carries no RemovalCheck marking.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [AllowPartial]
    [MappingIgnore]
    public class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
    {
        [Relationship("IsdmConfigurationMaterial", "IsdmConfigurationMaterialAllocations")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationMaterialId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
    }
}
