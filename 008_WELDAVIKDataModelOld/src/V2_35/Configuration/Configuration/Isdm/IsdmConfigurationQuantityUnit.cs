using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Quantity unit row in the header's list.
    /// Concrete quantity unit bound to one header. Only the header link is added here, and the unit
    /// fields live in the base class.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationQuantityUnit : IndmConfigurationQuantityUnit
    {
        #region References

        // parents
        /// <summary>
        /// Foreign key back to the header. It is ignored for export and comparison, so moving a unit
        /// between headers is not reported as a change.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationQuantityUnits))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent avoids a serialisation cycle through
        /// IsdmConfigurationQuantityUnits.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        #endregion References
    }
}
