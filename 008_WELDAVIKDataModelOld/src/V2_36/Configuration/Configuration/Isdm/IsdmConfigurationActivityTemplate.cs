/*
 * Extends the Indm activity template with links into the Isdm configuration. It adds an optional
 * category and an optional processor, each with its own string Id, and the owning
 * IsdmConfigurationHeader with its Id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationActivityTemplate : Indm.IndmConfigurationActivityTemplate
    {
        /// <summary>
        /// IsdmCategory and IsdmProcessor point at entities that the header also lists in its own
        /// collections. Unlike IsdmConfigurationHeaderId, their Id properties carry no Relationship
        /// attribute.
        /// </summary>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProcessorId { get; set; }

        [Relationship("IsdmConfigurationHeader", nameof(IsdmConfigurationHeader.IsdmConfigurationActivityTemplates))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    }
}
