/*
 * Abstract base for a file attached to an activity, built on GedmResource, with a creator id, a
 * file URI, a note and two attachment enums serialized by name.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_32.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_32.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_32.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        /// <summary>
        /// Every string starts empty rather than null, the type starts as Template and the usage as
        /// External.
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
