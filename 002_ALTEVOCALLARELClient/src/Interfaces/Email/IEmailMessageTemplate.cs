/*
 * Declares an email template with a name, a text or HTML format, its data, the id of its
 * attachment and that content's cloud status.
 */
using ALTEVO.CALLAREL.Client.DataModelLocal;

namespace ALTEVO.CALLAREL.Client.Interfaces.Email
{
    public enum EmailTemplateFormat
    {
        /// <summary>
        /// Txt is 0, so it is the default format.
        /// </summary>
        [System.ComponentModel.Description("EmailTemplateFormat_Txt")]
        Txt = 0,
        [System.ComponentModel.Description("EmailTemplateFormat_Html")]
        Html = 1
    }
    public interface IEmailMessageTemplate : IBaseEntity
    {
        string Name { get; set; } 
        EmailTemplateFormat TemplateFormat { get; set; } 
        string Data { get; set; }
        string AttachmentId { get; set; }
        AttachmentCloudStatus ContentStatus { get; set; }
    }
}
