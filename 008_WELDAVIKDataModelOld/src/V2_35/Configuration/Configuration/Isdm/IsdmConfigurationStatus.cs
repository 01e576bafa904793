using System.Collections.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Status row in the header's list.
    /// Concrete status bound to one header, which also owns its status values through a child
    /// collection.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationStatus : IndmConfigurationStatus
    {
        #region References

        // parents
        /// <summary>
        /// Header foreign key. It is excluded from export and comparison like the other header links.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationStatuses))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent avoids a serialisation cycle through IsdmConfigurationStatuses.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// Child values start empty rather than null, so callers can add to the collection or loop over
        /// it without a null check.
        /// </summary>
        public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } = new List<IsdmConfigurationStatusValue>();

        #endregion References
    }
}
