/*
 * Concrete system-contact link owned by one IsdmConfigurationSystem and matched to its
 * IsdmConfigurationSystemContacts list through IsdmConfigurationSystemId. The owner object is kept
 * out of JSON, so each serialized link carries only the owner's id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
    {
        [Relationship(nameof(IsdmConfigurationSystem), "IsdmConfigurationSystemContacts")]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfigurationSystemId
        {
            get;
            set;
        }

        [NavigationIgnore]
        [ExportIgnore]
        [CompareIgnore]
        [JsonIgnore]
        public IsdmConfigurationSystem IsdmConfigurationSystem
        {
            get;
            set;
        }
    }
}
