/*
 * Extends the inherited activity template with links to its owning header, to one activity
 * category and to one employee resource, each held as a string key plus an object.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]  [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate
    {
        /// <summary>
        /// Not marked JsonIgnore, so Newtonsoft serializes the referenced category and processor
        /// objects inside the template.
        /// </summary>
        [DoNotInsert][DoNotRemove]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        [DoNotInsert][DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        /// <summary>
        /// These two keys carry no Relationship attribute, unlike IsdmConfigurationHeaderId below.
        /// </summary>
        [CompareIgnore][ExportIgnore]
        public string IsdmCategoryId { get; set; }
        [CompareIgnore][ExportIgnore]
        public string IsdmProcessorId { get; set; }

        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationActivityTemplates")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        [JsonIgnore]  [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
