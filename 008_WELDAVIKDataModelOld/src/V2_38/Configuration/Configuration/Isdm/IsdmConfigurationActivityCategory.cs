/*
 * Extends the Indm activity category with a string key and a navigation property that attach each
 * instance to one IsdmConfigurationHeader, which lists it in IsdmConfigurationActivityCategories.
 */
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
    public class IsdmConfigurationActivityCategory : IndmConfigurationActivityCategory
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationActivityCategories")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the header object out of JSON, so only the key is written.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
