/*
 * Gives the inherited employee resource a back-link to its header; activity templates use this
 * type as their processor.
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
    public class IsdmConfigurationEmployeeResource : IndmConfigurationEmployeeResource {
        /// <summary>
        /// Owner key; the Relationship attribute points at
        /// IsdmConfigurationHeader.IsdmConfigurationEmployeeResources.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader),nameof(IsdmConfigurationHeader.IsdmConfigurationEmployeeResources))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Owner object, ignored by Newtonsoft.Json so serialized data refers to the header only by
        /// key.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
