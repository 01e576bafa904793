/*
 * Extends the inherited activity template with an Isdm category, a processing employee resource
 * and a link to the owning header, each held as an object plus a string key.
 */
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm {
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate {
        /// <summary>
        /// Category object; IsdmCategoryId carries its key alongside.
        /// </summary>
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }
        /// <summary>
        /// The processor is an IsdmConfigurationEmployeeResource, the same type the header lists in
        /// IsdmConfigurationEmployeeResources.
        /// </summary>
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        /// <summary>
        /// Key counterpart of IsdmCategory.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// Key counterpart of IsdmProcessor.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProcessorId { get; set; }
        /// <summary>
        /// Owner key, paired through nameof with the header's IsdmConfigurationActivityTemplates
        /// collection.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityTemplates))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Not serialized by Newtonsoft.Json; the owner travels only as IsdmConfigurationHeaderId.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
