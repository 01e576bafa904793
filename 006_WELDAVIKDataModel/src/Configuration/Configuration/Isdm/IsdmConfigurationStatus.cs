/*
 * Status entry linked to one IsdmConfigurationHeader that also parents its own status values. Its
 * id's Relationship attribute names the header's IsdmConfigurationStatuses collection. The header
 * object is kept out of JSON, comparison, export and navigation, so serialization does not loop
 * back.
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
    public class IsdmConfigurationStatus : IndmConfigurationStatus
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationStatuses")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        /// <summary>
        /// This list starts empty, and each value in it points back through its
        /// IsdmConfigurationStatusId.
        /// </summary>
        public ICollection<IsdmConfigurationStatusValue> IsdmConfigurationStatusValues { get; set; } = new List<IsdmConfigurationStatusValue>();
    }
}
