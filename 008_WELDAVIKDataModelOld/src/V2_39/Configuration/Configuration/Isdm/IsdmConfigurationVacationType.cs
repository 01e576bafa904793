/*
 * Concrete vacation type on IndmConfigurationVacationType, carrying the MappingIgnore,
 * AllowPartial, CreateUpdate and RemovalCheck attributes. It is linked to its
 * IsdmConfigurationHeader through IsdmConfigurationHeaderId, whose Relationship names
 * IsdmConfigurationVacationTypes.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationVacationType : IndmConfigurationVacationType
    {
        public IsdmConfigurationVacationType()
        {

        }
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationVacationTypes")]
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        /// <summary>
        /// JsonIgnore excludes the header object from Json.NET output, while its id above is still
        /// written.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
