namespace WELDAVIK.DataModel.Old.V2_35.ServiceRequest.ServiceRequest.Indm
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_35.Enums.Confirmation;
    using WELDAVIK.DataModel.Old.V2_35.Generic;

    /// <summary>
    /// Represents the Initiator Data Model Attachment
    /// </summary>
    [Schema("ServiceRequest")]
    [CreateUpdate]
    public abstract class IndmServiceRequestAttachment : GedmResource
    {
        /// <summary>
        /// Gets or sets the creator identifier of the attachment.
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// Gets or sets the file URI of the attachment.
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// Gets or sets the note of the attachment.
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Gets or sets the type of the attachment.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// Gets or sets the usage type of the attachment.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndmServiceRequestAttachment"/> class.
        /// </summary>
        protected IndmServiceRequestAttachment()
        {
            // Text fields start as empty strings, not null, so a new attachment serializes and
            // compares with values present.
            this.IndmCreatorId = string.Empty;
            this.IndmFileURI = string.Empty;
            this.IndmNote = string.Empty;
            // These enums are written by StringEnumConverter as names, so renaming the Template
            // member changes the JSON output.
            this.IndmType = IndmAttachmentType.Template;
            // New attachments default to external usage until a sender states otherwise.
            this.IndmUsageType = IndmAttachmentUsageType.External;
        }
    }
}
