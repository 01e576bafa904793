using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace WELDAVIK.DataModel.Enums.Confirmation
{
    /// <summary>
    /// IndmAttachmentType
    /// </summary>
    public enum IndmAttachmentType
    {
        /// <summary>
        /// Template
        /// </summary>
        [Description("IndmAttachmentType_Template")]
        Template = 0,

        /// <summary>
        ///Protocol
        /// </summary>
        [Description("IndmAttachmentType_Protocol")]
        Protocol = 1,

        /// <summary>
        /// Attachment
        /// </summary>
        [Description("IndmAttachmentType_Attachment")]
        Attachment = 2,

        /// <summary>
        /// Reference Data
        /// </summary>
        [Description("IndmAttachmentType_ReferenceData")]
        ReferenceData = 3,

        /// <summary>
        /// Mail template
        /// </summary>
        [Description("IndmAttachmentType_MailTemplate")]
        MailTemplate = 4,

        /// <summary>
        /// Partial Protocol
        /// </summary>
        [Description("IndmAttachmentType_PartialProtocol")]
        PartialProtocol = 5,

        /// <summary>
        /// Signature Template
        /// </summary>
        [Description("IndmAttachmentType_SignatureTemplate")]
        SignatureTemplate = 6,
    }
}
