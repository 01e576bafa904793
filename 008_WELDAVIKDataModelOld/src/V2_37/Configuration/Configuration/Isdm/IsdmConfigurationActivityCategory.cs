/*
 * Ties an inherited activity category to the IsdmConfigurationHeader that owns it, through a
 * string key and a matching object reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")] [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationActivityCategory : IndmConfigurationActivityCategory
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationActivityCategories")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        /// <summary>
        /// JsonIgnore keeps Newtonsoft from writing the owner again, so serializing a header does
        /// not loop back through its children.
        /// </summary>
        [JsonIgnore][NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
