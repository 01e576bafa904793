/*
 * Extends the Indm activity template with links to three Isdm entities: its owning
 * IsdmConfigurationHeader, a category and a processing employee resource, each held as an object
 * paired with a string key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate
    {
        /// <summary>
        /// The category and processor objects are serialized, unlike the header link; their keys
        /// are IsdmCategoryId and IsdmProcessorId.
        /// </summary>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmCategoryId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmProcessorId { get; set; }

        /// <summary>
        /// The second name matches the header's IsdmConfigurationActivityTemplates collection.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationActivityTemplates")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
