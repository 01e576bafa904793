using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Activity templates
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate
    {
        /// <summary>
        /// Category
        /// </summary>
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        /// <summary>
        /// Processor
        /// </summary>
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        /// <summary>
        /// Foreign key for the category.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        /// <summary>
        /// Foreign key for the processor.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProcessorId { get; set; }

        /// <summary>
        /// Foreign key for the configuration header.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationActivityTemplates")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Configuration Header
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [JsonIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
