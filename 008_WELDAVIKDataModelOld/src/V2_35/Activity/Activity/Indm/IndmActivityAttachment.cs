using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Generic;
using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Linq;

namespace WELDAVIK.DataModel.Old.V2_35.Activity.Activity.Indm
{
    /// <summary>
    /// Attachment fields shared by the Isdm type; type and usage are written as enum names.
    /// </summary>
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        /// <summary>
        /// This is the employee of the current user
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// This is an URI to the file containing the attachment
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// This is feedback or clarification given in text format
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// This is where the attachment came from.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// This describes the intended use of the attachment.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// The string fields start empty rather than null; type starts as Template and usage as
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
    }
}
