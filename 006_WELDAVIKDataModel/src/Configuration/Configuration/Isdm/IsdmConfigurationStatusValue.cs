/*
 * Status value that belongs to one IsdmConfigurationStatus, named through that status's
 * IsdmConfigurationStatusValues collection. Unlike its parent, it carries neither AllowPartial nor
 * RemovalCheck. The back-pointer object is kept out of JSON.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [MappingIgnore]
    public class IsdmConfigurationStatusValue : IndmConfigurationStatusValue
    {
        [Relationship("IsdmConfigurationStatus", "IsdmConfigurationStatusValues")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationStatusId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
    }
}
