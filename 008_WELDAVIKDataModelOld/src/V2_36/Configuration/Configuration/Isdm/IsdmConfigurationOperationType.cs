using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationOperationType : Indm.IndmConfigurationOperationType
    {
        /// <summary>
        /// Foreign key to the header, paired with IsdmConfigurationOperationTypes on the header.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", nameof(IsdmConfigurationHeader.IsdmConfigurationOperationTypes))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Back-reference only, so it stays out of navigation, comparison and export.
        /// </summary>
        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
