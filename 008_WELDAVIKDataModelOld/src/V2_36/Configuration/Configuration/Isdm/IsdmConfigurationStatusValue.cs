using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Unlike most entities here it has no AllowPartial or RemovalCheck.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [CreateUpdate]
    public class IsdmConfigurationStatusValue : Indm.IndmConfigurationStatusValue
    {
        /// <summary>
        /// Foreign key to the owning status, paired with IsdmConfigurationStatusValues.
        /// </summary>
        [Relationship("IsdmConfigurationStatus", nameof(IsdmConfigurationStatus.IsdmConfigurationStatusValues))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationStatusId { get; set; }

        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }

    }
}
