/*
 * Ties an activity category to one IsdmConfigurationHeader. The category data comes from
 * IndmConfigurationActivityCategory, and this class adds only the parent key and the
 * back-navigation.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Indm;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationActivityCategory : IndmConfigurationActivityCategory
    {
        #region References

        // parents
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityCategories))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// JsonIgnore stops Newtonsoft from writing the parent again. The header already lists this
        /// object in IsdmConfigurationActivityCategories, so following both links would form a
        /// cycle.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        #endregion References
    }
}
