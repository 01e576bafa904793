using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    public class IsdmConfigurationMaterialAllocation : Indm.IndmConfigurationMaterialAllocation
    {
        /// <summary>
        /// Foreign key to the owning material, not to the header; paired with
        /// IsdmConfigurationMaterialAllocations.
        /// </summary>
        [Relationship("IsdmConfigurationMaterial", nameof(IsdmConfigurationMaterial.IsdmConfigurationMaterialAllocations))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationMaterialId { get; set; }

        /// <summary>
        /// Back-reference only, so it stays out of navigation, comparison and export.
        /// </summary>
        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }

    }
}
