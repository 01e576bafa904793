/*
 * Attaches an inherited file category to its owning IsdmConfigurationHeader, kept both as a key
 * and as a navigation object.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]  [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationFileCategory : IndmConfigurationFileCategory
    {
        /// <summary>
        /// Names the header type and its IsdmConfigurationFileCategories collection, which holds
        /// this entry.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationFileCategories")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        [JsonIgnore] [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
