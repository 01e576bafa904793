/*
 * Attaches an inherited material allocation to its owning IsdmConfigurationMaterial rather than to
 * the header; unlike the header's children, it carries no RemovalCheck().
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")][MappingIgnore][AllowPartial][CreateUpdate()] 
    public class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
    {
        [Relationship("IsdmConfigurationMaterial", "IsdmConfigurationMaterialAllocations")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationMaterialId { get; set; }
        /// <summary>
        /// JsonIgnore keeps the parent material out of each allocation when the material is
        /// serialized.
        /// </summary>
        [JsonIgnore]  [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }
    }
}
