/*
 * Concrete status record that sits between a header and its values. It points up to one
 * IsdmConfigurationHeader by id and holds its IsdmConfigurationStatusValue children. The
 * Relationship attribute pairs the id with the header's IsdmConfigurationStatuses list. The header
 * object is kept out of JSON, so a serialized status carries only the header id.
 */
using System.Collections.Generic;

using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Indm;

using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_38.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationStatus : IndmConfigurationStatus
    {
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationStatuses")]
        [ExportIgnore]
        [CompareIgnore]
        public string IsdmConfigurationHeaderId
        {
            get;
            set;
        }

        [NavigationIgnore]
        [ExportIgnore]
        [CompareIgnore]
        [JsonIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as an empty List, so it is not null after construction unless something sets it
        /// to null.
        /// </summary>
        public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues
        {
            get;
            set;
        } = new List<IsdmConfigurationStatusValue>();
    }
}
