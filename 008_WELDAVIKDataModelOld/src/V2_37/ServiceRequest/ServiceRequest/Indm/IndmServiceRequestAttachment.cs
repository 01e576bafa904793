/*
 * Abstract attachment resource for service requests that adds a creator id, a file URI, a note, an
 * attachment type and a usage type to GedmResource. After the GedmObject defaults, the constructor
 * empties the three strings and picks Template as the type and External as the usage.
 */
using System.ComponentModel.DataAnnotations;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Domain.Data;
using WELDAVIK.DataModel.Domain.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using WELDAVIK.DataModel.Old.V2_37.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_37.Generic;

namespace WELDAVIK.DataModel.Old.V2_37.ServiceRequest.ServiceRequest.Indm
{
    [Schema(GedmSchemaName.ServiceRequest)]
    [CreateUpdate]
    public abstract class IndmServiceRequestAttachment : GedmResource
    {
        public string IndmCreatorId { get; set; }
        public string IndmFileURI { get; set; }
        public string IndmNote { get; set; }

        /// <summary>
        /// StringEnumConverter writes these enums by name, for example "Template" or "External",
        /// rather than as numbers.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }


        protected IndmServiceRequestAttachment() : base()
        {
            this.IndmCreatorId = string.Empty;
            this.IndmFileURI = string.Empty;
            this.IndmNote = string.Empty;
            this.IndmType = IndmAttachmentType.Template;
            this.IndmUsageType = IndmAttachmentUsageType.External;
        }
    }
}
