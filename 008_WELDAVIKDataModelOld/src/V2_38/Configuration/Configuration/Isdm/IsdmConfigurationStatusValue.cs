/*
 * Concrete status value belonging to one IsdmConfigurationStatus, linked through
 * IsdmConfigurationStatusId to that status's IsdmConfigurationStatusValues list. The parent object
 * is ignored in JSON, so serializing a status with its values does not loop back to the status.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [CreateUpdate]
    public class IsdmConfigurationStatusValue : IndmConfigurationStatusValue
    {
        [Relationship(nameof(IsdmConfigurationStatus), "IsdmConfigurationStatusValues")]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfigurationStatusId
        {
            get;
            set;
        }

        [NavigationIgnore]
        [ExportIgnore]
        [CompareIgnore]
        [JsonIgnore]
        public IsdmConfigurationStatus IsdmConfigurationStatus
        {
            get;
            set;
        }
    }
}
