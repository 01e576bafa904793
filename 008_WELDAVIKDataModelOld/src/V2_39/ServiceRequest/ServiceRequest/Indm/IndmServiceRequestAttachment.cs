/*
 * Abstract service-request attachment, a GedmResource holding creator id, file URI, note, type and
 * usage type. Both enum types come from the Confirmation enums and are serialized by name through
 * StringEnumConverter.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Interfaces;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_39.ServiceRequest.ServiceRequest.Indm
{
    [CreateUpdate]
    [Schema(SchemaAttribute.ServiceRequest)]
    public abstract class IndmServiceRequestAttachment : GedmResource
    {
        public string IndmCreatorId { get; set; }
        public string IndmFileURI { get; set; }
        public string IndmNote { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// All three strings start empty rather than null. The defaults are type Template and usage
        /// External, so an attachment with no explicit values serializes with those two names.
        /// </summary>
        protected IndmServiceRequestAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }
    }
}
