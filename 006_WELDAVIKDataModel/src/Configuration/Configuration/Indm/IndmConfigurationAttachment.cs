/*
 * Concrete configuration attachment: a file URI with its creator, note, type and usage kind, a
 * category reference, and a link back to the owning IndmConfigurationSystem. The Relationship
 * attribute names that parent type and its IndmDocuments collection. The foreign-key ids are left
 * out of comparison and export. The navigation object is also left out of navigation and JSON, so
 * serializing an attachment does not loop back into its system.
 */
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public class IndmConfigurationAttachment : GedmResource, IConfigurationData
    {
        /// <summary>
        /// A new attachment serializes with empty strings, Template type and External usage rather
        /// than nulls. IndmCategory and both ids are not set here and stay null.
        /// </summary>
        public IndmConfigurationAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        public GedmLocalReference IndmCategory { get; set; }

        public string IndmCreatorId { get; set; }

        public string IndmFileURI { get; set; }

        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes and reads the enum by its name, for example "Template",
        /// instead of its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        [Relationship("IndmConfigurationSystem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmConfigurationSystemId { get; set; }

        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem { get; set; }


        [ExportIgnore]
        [Reference(typeof(IsdmConfigurationFileCategory))]
        [CompareIgnore]
        public string IndmCategoryId { get; set; }
    }
}
