/*
 * Concrete Isdm contact link on IndmConfigurationSystemContact, marked MappingIgnore. It is tied
 * to its owning IsdmConfigurationSystem through IsdmConfigurationSystemId, whose Relationship
 * names IsdmConfigurationSystemContacts.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
    {
        [Relationship("IsdmConfigurationSystem", "IsdmConfigurationSystemContacts")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationSystemId { get; set; }
        /// <summary>
        /// JsonIgnore leaves this back-reference out of Json.NET output, while the id above is
        /// still serialized.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
    }
}
