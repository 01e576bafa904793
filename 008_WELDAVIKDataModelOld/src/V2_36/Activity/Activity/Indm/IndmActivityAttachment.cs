/*
 * Abstract base for activity attachments in the V2_36 model, on GedmResource. It holds a creator
 * id, file URI, note, attachment type and usage type, and writes both enums as names.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_36.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        /// <summary>
        /// The three strings start empty, the type starts as Template and the usage as External, so
        /// a new attachment has no null strings.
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
