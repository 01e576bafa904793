/*
 * Extends the Indm service code with a link to its owning IsdmConfigurationHeader; confirmation
 * service-code items refer to it through IndmServiceCodeId.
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
    public class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationServiceCodes")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the header out of JSON output.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
