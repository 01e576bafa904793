/*
 * Seven attachment kinds with Description keys. Implicit values run from Template 0 to
 * SignatureTemplate 6, so inserting a member anywhere but the end renumbers every member after it.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation
{
    public enum IndmAttachmentType
    {
        [Description("IndmAttachmentType_Template")]
        Template,
        [Description("IndmAttachmentType_Protocol")]
        Protocol,
        [Description("IndmAttachmentType_Attachment")]
        Attachment,
        [Description("IndmAttachmentType_ReferenceData")]
        ReferenceData,
        [Description("IndmAttachmentType_MailTemplate")]
        MailTemplate,
        [Description("IndmAttachmentType_PartialProtocol")]
        PartialProtocol,
        [Description("IndmAttachmentType_SignatureTemplate")]
        SignatureTemplate
    }
}
