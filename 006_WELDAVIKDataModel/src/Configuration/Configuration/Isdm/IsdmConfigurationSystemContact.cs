/*
 * System contact that belongs to one IsdmConfigurationSystem, named through that system's
 * IsdmConfigurationSystemContacts collection. It carries only the schema and mapping markings,
 * without CreateUpdate, AllowPartial or RemovalCheck.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
    {
        [Relationship("IsdmConfigurationSystem", "IsdmConfigurationSystemContacts")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationSystemId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
    }
}
