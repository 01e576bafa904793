using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    /// <summary>
    /// Operation type row in the header's list.
    /// Concrete entity that ties an operation type to one header. The base class carries the data, and
    /// this class adds only the foreign key and its navigation.
    /// </summary>
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationOperationType : IndmConfigurationOperationType
    {
        #region References

        // parents
        /// <summary>
        /// Foreign key to the owning header. It is left out of export and comparison, so records match
        /// on content rather than on parent id.
        /// </summary>
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationOperationTypes))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore on the parent avoids a serialisation cycle through
        /// IsdmConfigurationOperationTypes.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        #endregion References
    }
}
