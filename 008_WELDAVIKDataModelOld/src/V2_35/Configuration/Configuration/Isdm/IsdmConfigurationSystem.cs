using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    /// <summary>
    /// System row in the header's list.
    /// Concrete serviced system bound to one header. It adds a contact collection on top of the base
    /// documents collection.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationSystem : IndmConfigurationSystem
    {
        #region References

        // parents
        /// <summary>
        /// Header foreign key. It is excluded from export and comparison.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationSystems))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent avoids a serialisation cycle through IsdmConfigurationSystems.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// The collection starts empty, so a new system never exposes a null contacts list.
        /// </summary>
        public ICollection<IsdmConfigurationSystemContact> IsdmConfigurationSystemContacts { get; set; } = new List<IsdmConfigurationSystemContact>();

        #endregion References
    }
}
