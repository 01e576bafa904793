/*
 * Concrete system contact linked to an IsdmConfigurationSystem. Its base implements IData rather
 * than deriving from GedmResource, and this class has no CreateUpdate attribute.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    public class IsdmConfigurationSystemContact : Indm.IndmConfigurationSystemContact
    {
        /// <summary>
        /// Relationship names IsdmConfigurationSystem and its IsdmConfigurationSystemContacts list,
        /// which holds these contacts.
        /// </summary>
        [Relationship("IsdmConfigurationSystem", "IsdmConfigurationSystemContacts")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationSystemId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationSystem IsdmConfigurationSystem { get; set; }
    }
}
