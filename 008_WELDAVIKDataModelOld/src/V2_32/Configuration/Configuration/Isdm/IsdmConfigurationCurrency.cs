/*
 * Gives the inherited currency a back-link to the IsdmConfigurationHeader that lists it.
 */
using Newtonsoft.Json;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm {
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationCurrency : IndmConfigurationCurrency {
        /// <summary>
        /// Owner key; the Relationship attribute points at
        /// IsdmConfigurationHeader.IsdmConfigurationCurrencies.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader),nameof(IsdmConfigurationHeader.IsdmConfigurationCurrencies))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Owner object, ignored by Newtonsoft.Json so only the key above appears in JSON.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
