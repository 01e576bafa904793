/*
 * Concrete vacation type owned by an IsdmConfigurationHeader. The Relationship attribute links
 * IsdmConfigurationHeaderId to the header's IsdmConfigurationVacationTypes collection. The header
 * object itself is JsonIgnore, so serializing the header does not recurse through this row.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate()]
    [RemovalCheck()]
    public class IsdmConfigurationVacationType : IndmConfigurationVacationType
    {
        [Relationship(nameof(IsdmConfigurationHeader), nameof(DataModel.Old.V2_36.Configuration.Configuration.Isdm.IsdmConfigurationHeader.IsdmConfigurationVacationTypes))]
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
