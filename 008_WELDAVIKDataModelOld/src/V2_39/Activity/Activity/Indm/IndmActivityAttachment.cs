using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_39.Enums.Confirmation;
using WELDAVIK.DataModel.Old.V2_39.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Old.V2_39.Activity.Activity.Indm
{
    /// <summary>
    /// Base attachment fields; the string members start empty instead of null.
    /// </summary>
    [Schema("Activity")]
    [CreateUpdate]
    public abstract class IndmActivityAttachment : GedmResource
    {
        #region Constructors

        /// <summary>
        /// New attachments default to a template for external use, with empty creator, file address
        /// and note.
        /// </summary>
        protected IndmActivityAttachment()
        {
            IndmCreatorId = string.Empty;
            IndmFileURI = string.Empty;
            IndmNote = string.Empty;
            IndmType = IndmAttachmentType.Template;
            IndmUsageType = IndmAttachmentUsageType.External;
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Id of user who created attachment
        /// </summary>
        public string IndmCreatorId { get; set; }

        /// <summary>
        /// Download url address
        /// </summary>
        public string IndmFileURI { get; set; }

        /// <summary>
        /// More instructions that will be shown to the executor (contact or resource)
        /// </summary>
        public string IndmNote { get; set; }

        /// <summary>
        /// Attachment type - template, link...
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentType IndmType { get; set; }

        /// <summary>
        /// Use type - external app, local app...
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public IndmAttachmentUsageType IndmUsageType { get; set; }

        #endregion
    }
}
