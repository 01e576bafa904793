/*
 * Extends the inherited activity category with a link to its owning IsdmConfigurationHeader. The
 * link is held twice: as a string id and as a navigation property. The Relationship attribute on
 * the id names the header type and its IsdmConfigurationActivityCategories collection, which ties
 * each category to that one list on the header. Nothing shown sets either property, so both start
 * null until a caller or loader fills them.
 */
using WELDAVIK.DataModel.Domain.Attributes;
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
    public class IsdmConfigurationActivityCategory : Old.V2_34.Configuration.Configuration.Indm.IndmConfigurationActivityCategory
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors
        public IsdmConfigurationActivityCategory()
        {
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties
        [CompareIgnore]
        [ExportIgnore]
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationActivityCategories")]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Back-reference to the parent header, kept in step with IsdmConfigurationHeaderId above.
        /// JsonIgnore keeps it out of Newtonsoft.Json output, so serializing a header with its
        /// categories does not write the header again inside each category.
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
