/*
 * Attaches an inherited service code to its owning IsdmConfigurationHeader; confirmation
 * service-code items point at this type by id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")] [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationServiceCodes")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        /// <summary>
        /// JsonIgnore keeps Newtonsoft from serializing the owning header inside each code.
        /// </summary>
        [JsonIgnore] [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
