/*
 * Concrete status value owned by an IsdmConfigurationStatus. Unlike its siblings, it carries
 * neither AllowPartial nor RemovalCheck.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [CreateUpdate]
    public class IsdmConfigurationStatusValue : Indm.IndmConfigurationStatusValue
    {
        /// <summary>
        /// The arguments name IsdmConfigurationStatus and its IsdmConfigurationStatusValues
        /// collection, which holds these values.
        /// </summary>
        [Relationship("IsdmConfigurationStatus", "IsdmConfigurationStatusValues")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationStatusId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationStatus IsdmConfigurationStatus { get; set; }
    }
}
