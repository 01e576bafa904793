/*
 * Attaches an inherited employee resource to its owning IsdmConfigurationHeader; activity
 * templates and signatures also point at this type by id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_37.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]  [MappingIgnore][AllowPartial][CreateUpdate()][RemovalCheck()]
    public class IsdmConfigurationEmployeeResource : IndmConfigurationEmployeeResource
    {
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationEmployeeResources")]
        [CompareIgnore][ExportIgnore]
        public string IsdmConfigurationHeaderId { get; set; }
        /// <summary>
        /// JsonIgnore stops Newtonsoft from serializing the owning header from inside each
        /// resource.
        /// </summary>
        [JsonIgnore]  [NavigationIgnore][CompareIgnore][ExportIgnore]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
