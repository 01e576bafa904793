/*
 * Extends the inherited activity template with three links, each held as a navigation property
 * plus a string id: a category, a processor typed as an employee resource, and the owning
 * IsdmConfigurationHeader. Only the header link carries a Relationship attribute, which names the
 * header's IsdmConfigurationActivityTemplates collection. The category and processor links are
 * plain references to entries of the types that the header also keeps in its
 * IsdmConfigurationActivityCategories and IsdmConfigurationEmployeeResources lists.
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
    public class IsdmConfigurationActivityTemplate : Old.V2_34.Configuration.Configuration.Indm.IndmConfigurationActivityTemplate
    {
        //------------------------------------------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------------------------------------------
        #region Constructors
        public IsdmConfigurationActivityTemplate()
        {
        }
        #endregion

        //------------------------------------------------------------------------------------------------------------
        // Transformation Properties
        //------------------------------------------------------------------------------------------------------------
        #region Transformation Properties

        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }
        /// <summary>
        /// Unlike the header link, the processor reference is not JsonIgnore'd, so it is written
        /// out whenever a template is serialized.
        /// </summary>
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        /// <summary>
        /// Id counterpart of IsdmCategory. The two are separate auto-properties, so setting one
        /// does not change the other.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }
        /// <summary>
        /// Id counterpart of IsdmProcessor. Like IsdmCategoryId, it is stored independently of its
        /// navigation property.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmProcessorId { get; set; }
        /// <summary>
        /// Foreign key to the owning header. The second Relationship argument must match the
        /// header's collection property name exactly, because it is a string and is not checked by
        /// the compiler.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationActivityTemplates")]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Back-reference to the header. It is left out of JSON so that a serialized header does
        /// not repeat itself inside each of its templates.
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
