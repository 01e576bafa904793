/*
 * Extends the inherited material with two additions: its own list of
 * IsdmConfigurationMaterialAllocations, and a link to the IsdmConfigurationHeader that holds it in
 * IsdmConfigurationMaterials. The allocation list is created empty on construction, so allocations
 * can be added straight away. Unlike the header's collections, it is not virtual. The header link
 * is held as a string id whose Relationship attribute names that collection, plus a navigation
 * property that is left out of JSON, so a serialized header nests materials and their allocations
 * without repeating the header.
 */
using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Enums;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm
{
    //------------------------------------------------------------------------------------------------------------
    // Interfaces
    //------------------------------------------------------------------------------------------------------------
    #region Interfaces
    #endregion

    //------------------------------------------------------------------------------------------------------------
    // Classes
    //------------------------------------------------------------------------------------------------------------
    #region Classes

    [SchemaAttribute("Configuration")]
    [RemovalCheckAttribute]
    [CreateUpdateAttribute]
    [MappingIgnore]
    [AllowPartialAttribute]
    public class IsdmConfigurationMaterial : Old.V2_34.Configuration.Configuration.Indm.IndmConfigurationMaterial
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors
        public IsdmConfigurationMaterial()
        {
        }
        #endregion
        //------------------------------------------------------------------------------------------------------------
        // Construction Properties
        //------------------------------------------------------------------------------------------------------------
        #region Construction Properties

        public ICollection<IsdmConfigurationMaterialAllocation> IsdmConfigurationMaterialAllocations { get; set; } = new List<IsdmConfigurationMaterialAllocation>();

        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties

        [CompareIgnore]
        [ExportIgnore]
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationMaterials")]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Back-reference to the owning header. It is JsonIgnore'd, while the allocation list above
        /// is serialized normally.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
        #endregion
    }
    #endregion
}
