/*
 * Declares a fluent builder for a Xamarin.Essentials EmailMessage. Each setter returns the builder
 * so that calls chain, and each recipient kind takes either one address or a sequence of
 * addresses. GenerateBodyWith fills the body from data and a template, optionally adding
 * attachments, and Build returns the assembled message.
 */
using Xamarin.Essentials;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Email
{
    public interface IEmailMessageBuilder
    {
        EmailMessage Build();
        IEmailMessageBuilder Subject(string subject);
        IEmailMessageBuilder To(string to);
        IEmailMessageBuilder To(IEnumerable<string> to);
        IEmailMessageBuilder Cc(string cc);
        IEmailMessageBuilder Cc(IEnumerable<string> cc);
        IEmailMessageBuilder Bcc(string bcc);
        IEmailMessageBuilder Bcc(IEnumerable<string> bcc);
        IEmailMessageBuilder Body(string body);
        IEmailMessageBuilder Attachment(Xamarin.Essentials.EmailAttachment attachment);
        IEmailMessageBuilder BodyAsHtml();
        IEmailMessageBuilder GenerateBodyWith(EmailBodyData emailBodyData, IEmailMessageTemplate emailTemplate, bool includeAttachments);       
    }
}
