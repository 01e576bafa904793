/*
 * Concrete vacation type derived from Indm.IndmConfigurationVacationType and bound to an
 * IsdmConfigurationHeader. It holds the header as a serialized id plus a navigation property that
 * JSON ignores.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationVacationType : Indm.IndmConfigurationVacationType
    {
        /// <summary>
        /// Relationship names the header type and its IsdmConfigurationVacationTypes collection as
        /// the parent side of this id.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", "IsdmConfigurationVacationTypes")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }
    }
}
