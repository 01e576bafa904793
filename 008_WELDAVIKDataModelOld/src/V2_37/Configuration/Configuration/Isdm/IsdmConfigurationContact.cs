/*
 * Ties an inherited contact to its owning IsdmConfigurationHeader, stored both as a key and as a
 * reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]  [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationContact : IndmConfigurationContact
    {
        /// <summary>
        /// The two names match the header type and its IsdmConfigurationContacts collection, which
        /// holds this contact.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationContacts")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        [JsonIgnore]  [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
