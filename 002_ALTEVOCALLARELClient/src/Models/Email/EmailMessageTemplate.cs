using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.DataModelLocal;

namespace ALTEVO.CALLAREL.Client.Models.Email
{
    /// <summary>
    /// An email template whose Data holds either the template text or a file URI, depending on
    /// ContentStatus.
    /// </summary>
    public class EmailMessageTemplate : BaseEntity, IEmailMessageTemplate
    {
        #region Public Properties

        public string Name { get; set; }
        public EmailTemplateFormat TemplateFormat { get; set; }

        /// <summary>
        /// Contains file text by TemplateFormat. 
        /// Or  
        /// File URI. When <see cref="EmailMessageTemplate.ContentStatus"/> != None them Data container File URI (Cloud storage or local storage)
        /// </summary>
        public string Data { get; set; } // Text or URI
        public string AttachmentId { get; set; }
        public AttachmentCloudStatus ContentStatus { get; set; }
        #endregion Public Properties
    }
}
