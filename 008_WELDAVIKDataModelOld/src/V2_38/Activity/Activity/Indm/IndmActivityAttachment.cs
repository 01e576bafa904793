/*
 * Abstract V2_38 attachment base on GedmResource that holds a creator id, file URI, note,
 * attachment type and usage type. Both enums serialize as member names.
 */
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using WELDAVIK.DataModel.Old.V2_38.Generic;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_38.Enums.Confirmation;
using WELDAVIK.DataModel.Domain.Interfaces;

namespace WELDAVIK.DataModel.Old.V2_38.Activity.Activity.Indm
{
    [Schema(nameof(V2_38.Activity))]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        /// <summary>
        /// Empty strings rather than null let a new attachment's text fields be read without null
        /// checks until something assigns null. The enums start at Template and External.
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
