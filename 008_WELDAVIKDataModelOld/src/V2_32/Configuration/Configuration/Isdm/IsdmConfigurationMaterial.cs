/*
 * Gives the inherited material a back-link to its header and a list of material allocations of its
 * own.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm {
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationMaterial : IndmConfigurationMaterial {
        /// <summary>
        /// Owner key; the Relationship attribute points at
        /// IsdmConfigurationHeader.IsdmConfigurationMaterials.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader),nameof(IsdmConfigurationHeader.IsdmConfigurationMaterials))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Owner object, ignored by Newtonsoft.Json so the header is not nested inside each
        /// material.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// Starts as an empty List; unlike the header's collections it is not virtual.
        /// </summary>
        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();
    }
}
