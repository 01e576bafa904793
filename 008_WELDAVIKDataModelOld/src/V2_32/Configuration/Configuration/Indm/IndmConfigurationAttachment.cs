/*
 * Concrete attachment record: a file URI, creator id, note, category reference and two enum kinds,
 * owned by a configuration system through that system's IndmDocuments collection. The constructor
 * sets the three string fields to empty strings instead of null and picks Template and External as
 * the default kinds, so a fresh instance serializes with values in place. The owning system is
 * held twice: as IndmConfigurationSystemId, which is serialized, and as a navigation property that
 * JSON skips.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace WELDAVIK.DataModel.Old.V2_32.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate]
    public class IndmConfigurationAttachment : GedmResource
    {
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
        /// StringEnumConverter writes the enum member's name instead of its number, so renaming a
        /// member of IndmAttachmentType changes the JSON text.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// The Relationship arguments match IndmConfigurationSystem and its IndmDocuments
        /// collection, so this id is the attachment's link to the system that lists it.
        /// </summary>
        [Relationship("IndmConfigurationSystem", "IndmDocuments")]
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmConfigurationSystemId { get; set; }

        /// <summary>
        /// JsonIgnore keeps the back-reference out of JSON, so serializing a system with its
        /// IndmDocuments does not walk from each attachment back to the same system.
        /// </summary>
        [NavigationIgnore(true)]
        [CompareIgnore]
        [ExportIgnore(true)]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem { get; set; }

        /// <summary>
        /// Id that goes with the IndmCategory reference. It is not set by the constructor, so it
        /// stays null until assigned.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IndmCategoryId { get; set; }
    }
}
