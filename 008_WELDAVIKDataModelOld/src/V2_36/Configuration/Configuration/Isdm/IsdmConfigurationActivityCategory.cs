using WELDAVIK.DataModel.Domain.Attributes;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm
{
    [Schema("Configuration")]
    [MappingIgnore]
    [AllowPartial]
    [CreateUpdate]
    [RemovalCheck]
    public class IsdmConfigurationActivityCategory : Indm.IndmConfigurationActivityCategory
    {
        /// <summary>
        /// Foreign key to the header; the Relationship names the header's
        /// IsdmConfigurationActivityCategories collection, which must keep that name.
        /// </summary>
        [Relationship("IsdmConfigurationHeader", nameof(IsdmConfigurationHeader.IsdmConfigurationActivityCategories))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Back-reference only; hidden from navigation, comparison and export so the header is not
        /// walked or compared twice.
        /// </summary>
        [JsonIgnore]// we need this to avoid properties being overwritten (the version in the Isdm object is newer)
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

    }
}
