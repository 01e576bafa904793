using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Service code row in the header's list.
    /// Concrete service code bound to one header. The code type and its default come from the base
    /// class.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationServiceCode : IndmConfigurationServiceCode
    {
        #region References

        // parents
        /// <summary>
        /// Header foreign key. It is excluded from export and comparison, so equal codes under
        /// different headers still compare equal.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationServiceCodes))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent avoids a serialisation cycle through
        /// IsdmConfigurationServiceCodes.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        #endregion References
    }
}
