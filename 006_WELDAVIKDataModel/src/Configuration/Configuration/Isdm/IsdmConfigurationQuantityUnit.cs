/*
 * Quantity unit entry linked to one IsdmConfigurationHeader. Its id's Relationship attribute names
 * the header's IsdmConfigurationQuantityUnits collection. The header object is kept out of JSON,
 * comparison, export and navigation, so serialization does not loop back.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [CreateUpdate]
    [AllowPartial]
    [RemovalCheck]
    [MappingIgnore]
    public class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationQuantityUnits")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
