/*
 * Concrete system contact, marked MappingIgnore. The Relationship attribute ties its
 * IsdmConfigurationSystemId to the IsdmConfigurationSystemContacts collection of
 * IsdmConfigurationSystem.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    public class IsdmConfigurationSystemContact : IndmConfigurationSystemContact
    {
        [Relationship(nameof(IsdmConfigurationSystem), nameof(DataModel.Old.V2_36.Configuration.Configuration.Isdm.IsdmConfigurationSystem.IsdmConfigurationSystemContacts))]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationSystemId { get; set; }

        /// <summary>
        /// The object back-reference is JsonIgnore, so serializing a system with its contacts does
        /// not cycle back into the system.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
    }
}
