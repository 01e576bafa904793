using Newtonsoft.Json;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Domain.Attributes;

namespace WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Contacts
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationContact : IndmConfigurationContact
    {
        /// <summary>
        /// Foreign key for the configuration header.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), "IsdmConfigurationContacts")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Configuration Header
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [JsonIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
