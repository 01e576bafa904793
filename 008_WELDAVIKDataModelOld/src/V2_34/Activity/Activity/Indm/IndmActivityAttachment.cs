/*
 * Abstract base for a file attached to an activity, built on GedmResource. It adds a creator id, a
 * file URI, a note, and the attachment and usage type enums.
 */
using System;
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_34.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_34.Activity.Activity.Indm
{
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        
        protected IndmActivityAttachment()
        {
            // The three strings start empty rather than null, and the enums start at Template and
            // External, so none of this class's five properties is null on a new instance.
            IndmCreatorId = String.Empty;
            IndmFileURI = String.Empty;
            IndmNote = String.Empty;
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
