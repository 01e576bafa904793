/*
 * Abstract activity attachment over GedmResource that describes a file by its creator, URI, note,
 * type and usage, each given a non-null starting value.
 */
namespace WELDAVIK.DataModel.Old.V2_37.Activity.Activity.Indm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
    using WELDAVIK.DataModel.Old.V2_37.Generic;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;

    [Schema(GedmSchemaName.Activity)]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        /// <summary>
        /// Strings start empty rather than null, the type starts at Template and the usage at
        /// External. An attachment built without input therefore has a value in every field.
        /// </summary>
        protected IndmActivityAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        public string IndmCreatorId { get; set; }
        public string IndmFileURI { get; set; }
        public string IndmNote { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
    }
}
