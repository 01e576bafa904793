/*
 * Concrete pause reason owned by an IsdmConfigurationHeader. The Relationship attribute ties
 * IsdmConfigurationHeaderId to the header's IsdmConfigurationTimePauseReasons collection. The
 * object back-reference is JsonIgnore, so the header's JSON does not loop back through it.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationTimePauseReason : IndmConfigurationTimePauseReason
    {
        [Relationship(nameof(IsdmConfigurationHeader), nameof(DataModel.Old.V2_36.Configuration.Configuration.Isdm.IsdmConfigurationHeader.IsdmConfigurationTimePauseReasons))]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
