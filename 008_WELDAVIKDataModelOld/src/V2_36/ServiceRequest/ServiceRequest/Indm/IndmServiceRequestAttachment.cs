/*
 * Abstract attachment resource for service requests that adds creator id, file URI, note,
 * attachment type and usage type to GedmResource. Its constructor gives a new attachment empty
 * strings, type Template and usage type External. A subclass that sets nothing therefore still
 * carries those two enum values.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_36.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_36.Confirmation.Confirmation;
using WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation;

namespace WELDAVIK.DataModel.Old.V2_36.ServiceRequest.ServiceRequest.Indm
{
    [SchemaAttribute("ServiceRequest")]
    [CreateUpdateAttribute]
    public abstract class IndmServiceRequestAttachment : GedmResource
    {
        protected IndmServiceRequestAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation.IndmAttachmentType.Template;
            IndmUsageType = WELDAVIK.DataModel.Old.V2_36.Enums.Confirmation.IndmAttachmentUsageType.External;
        }

        public string IndmCreatorId { get; set; }
                
        public string IndmFileURI { get; set; }
                
        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes the name, so an untouched attachment shows "Template" in
        /// JSON, and the usage type below shows "External".
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }
    }
}
