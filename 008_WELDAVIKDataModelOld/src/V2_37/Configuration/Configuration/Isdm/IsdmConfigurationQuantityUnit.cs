/*
 * Attaches an inherited quantity unit to its owning IsdmConfigurationHeader, by key and by
 * reference.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")] [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
    {
        /// <summary>
        /// Names the header type and the IsdmConfigurationQuantityUnits collection that holds this
        /// unit.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationQuantityUnits")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        /// <summary>
        /// JsonIgnore stops the header from being written inside each unit.
        /// </summary>
        [JsonIgnore]  [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
