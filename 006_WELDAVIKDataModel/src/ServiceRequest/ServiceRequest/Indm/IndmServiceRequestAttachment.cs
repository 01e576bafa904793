/*
 * Abstract base for service request attachments, holding the creator, file URI, note and two enum
 * kinds. The constructor sets the three strings to empty and defaults the type to Template and the
 * usage to External.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.ServiceRequest.ServiceRequest.Indm
{
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestAttachment : GedmResource
    {
        protected IndmServiceRequestAttachment()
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

        /// <summary>
        /// Both enums are serialized as member names, so renaming a member changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
    }
}
