/*
 * Concrete attachment record on GedmResource whose constructor gives its three string properties
 * empty values and its two enums the starting values Template and External. It links to its owning
 * system through IndmConfigurationSystemId and the IndmConfigurationSystem object. It links to a
 * file category through IndmCategoryId, whose Reference points at IsdmConfigurationFileCategory.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_39.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public class IndmConfigurationAttachment : GedmResource,
        IConfigurationData
    {
        public IndmConfigurationAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        /// <summary>
        /// Unlike the string properties, IndmCategory isn't set by the constructor and starts null.
        /// </summary>
        public GedmLocalReference IndmCategory { get; set; }

        public string IndmCreatorId { get; set; }

        public string IndmFileURI { get; set; }

        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter makes Json.NET write these enums as their names instead of numbers.
        /// </summary>
        [JsonConverter(
    typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(
    typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        [Relationship("IndmConfigurationSystem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmConfigurationSystemId { get; set; }
        /// <summary>
        /// JsonIgnore keeps this back-reference out of Json.NET output, while the id above is still
        /// serialized.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        [Reference(typeof(Isdm.IsdmConfigurationFileCategory))]
        public string IndmCategoryId
        {
            get;
            set;
        }
    }
}
