/*
 * System entry linked to one IsdmConfigurationHeader that also parents its own system contacts.
 * Its id's Relationship attribute names the header's IsdmConfigurationSystems collection. The
 * header object is kept out of JSON, comparison, export and navigation, so serialization does not
 * loop back.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [AllowPartial]
    [RemovalCheck]
    [MappingIgnore]
    public class IsdmConfigurationSystem : IndmConfigurationSystem
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationSystems")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// This list starts empty, and each system contact links back here through its
        /// IsdmConfigurationSystemId.
        /// </summary>
        public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = new List<IsdmConfigurationSystemContact>();
    }
}
