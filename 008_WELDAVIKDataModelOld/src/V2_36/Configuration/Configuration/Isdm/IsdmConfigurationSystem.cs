/*
 * Isdm system entry owned by an IsdmConfigurationHeader through IsdmConfigurationHeaderId,
 * extended with its own list of IsdmConfigurationSystemContact records.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationSystem : Indm.IndmConfigurationSystem
    {
        [Relationship("IsdmConfigurationHeader", nameof(IsdmConfigurationHeader.IsdmConfigurationSystems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
        /// <summary>
        /// Initialised to an empty List, so contacts can be added right after construction without
        /// a null check. Like the header's collections, it is only null if a caller assigns null.
        /// </summary>
        public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = new List<IsdmConfigurationSystemContact>();
    }
}
