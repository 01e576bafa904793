/*
 * Concrete attachment on a configuration system; unlike most types here, it has a public
 * constructor. IndmConfigurationSystemId plus the Relationship attribute place it in
 * IndmConfigurationSystem.IndmDocuments, and the category is held both as a GedmLocalReference and
 * as a string id.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Indm
{
    [Schema("Configuration")]
    [CreateUpdate()]
    public class IndmConfigurationAttachment : GedmResource
    {
        public IndmConfigurationAttachment()
        {
            // Creator, file URI and note start as empty text, and the types default to Template
            // and External. IndmCategory and both id strings stay null.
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
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        [Relationship(nameof(IndmConfigurationSystem), nameof(DataModel.Old.V2_36.Configuration.Configuration.Indm.IndmConfigurationSystem.IndmDocuments))]
        [CompareIgnore]
        [ExportIgnore]
        public string IndmConfigurationSystemId { get; set; }

        /// <summary>
        /// JsonIgnore keeps a serialized system's documents from cycling back into the system.
        /// </summary>
        [NavigationIgnore]
        [CompareIgnore]
        [ExportIgnore]
        [JsonIgnore]
        public IndmConfigurationSystem IndmConfigurationSystem { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IndmCategoryId { get; set; }
    }
}
