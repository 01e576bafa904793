/*
 * Second-level child that belongs to one IsdmConfigurationMaterial, not to the header. It reaches
 * the header only through that material.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Carries no [RemovalCheck], unlike its parent IsdmConfigurationMaterial.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    public class IsdmConfigurationMaterialAllocation : IndmConfigurationMaterialAllocation
    {
        #region References

        // parents
        [Relationship(nameof(IsdmConfigurationMaterial), nameof(IsdmConfigurationMaterial.IsdmConfigurationMaterialAllocations))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationMaterialId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the allocation from writing its parent material, which already lists
        /// it.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationMaterial IsdmConfigurationMaterial { get; set; }

        #endregion References
    }
}
