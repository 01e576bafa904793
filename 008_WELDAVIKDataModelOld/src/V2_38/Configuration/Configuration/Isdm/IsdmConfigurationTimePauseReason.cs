/*
 * Concrete pause-reason record attached to one IsdmConfigurationHeader through
 * IsdmConfigurationHeaderId. The Relationship attribute pairs that id with the header's
 * IsdmConfigurationTimePauseReasons list. The header object itself is left out of JSON, so a
 * serialized reason carries only the header id.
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
    public class IsdmConfigurationTimePauseReason : IndmConfigurationTimePauseReason
    {
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationTimePauseReasons")]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfigurationHeaderId
        {
            get;
            set;
        }

        [NavigationIgnore]
        [ExportIgnore]
        [CompareIgnore]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader
        {
            get;
            set;
        }
    }
}
