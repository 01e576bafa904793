/*
 * Binds an activity template to one IsdmConfigurationHeader and links it to a category and a
 * processor. The template fields are inherited from IndmConfigurationActivityTemplate, and this
 * class adds these links and their string keys.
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
    public class IsdmConfigurationActivityTemplate : IndmConfigurationActivityTemplate
    {
        /// <summary>
        /// Points at an IsdmConfigurationActivityCategory, a type the header also owns in
        /// IsdmConfigurationActivityCategories. One category object can therefore be reached both
        /// from the header and from here.
        /// </summary>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationActivityCategory IsdmCategory { get; set; }

        /// <summary>
        /// Points at an IsdmConfigurationEmployeeResource, a type the header also owns in
        /// IsdmConfigurationEmployeeResources.
        /// </summary>
        [DoNotInsert]
        [DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmProcessor { get; set; }

        #region References

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmCategoryId { get; set; }

        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmProcessorId { get; set; }

        // parents
        [Relationship(nameof(IsdmConfigurationHeader), nameof(IsdmConfigurationHeader.IsdmConfigurationActivityTemplates))]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmConfigurationHeaderId { get; set; }

        /// <summary>
        /// Excluded from JSON so that serializing a header does not loop from the template back
        /// into the header.
        /// </summary>
        [JsonIgnore]
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        public IsdmConfigurationHeader IsdmConfigurationHeader { get; set; }

        #endregion References
    }
}
