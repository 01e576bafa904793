/*
 * Binds a material to one IsdmConfigurationHeader and owns a nested list of material allocations
 * that point back to it. This makes it one of the header children that carries a subtree of its
 * own.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationMaterial : IndmConfigurationMaterial
    {
        #region References

        // parents
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationMaterials))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Not written to JSON, since the header's IsdmConfigurationMaterials list already contains
        /// this material.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        #endregion References

        #region Child Entities

        /// <summary>
        /// Unlike the header's lists, this one is not virtual. It starts empty, so a new material
        /// has no allocations rather than a null list.
        /// </summary>
        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();

        #endregion Child Entities
    }
}
