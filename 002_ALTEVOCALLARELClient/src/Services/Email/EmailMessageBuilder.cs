/*
 * Builds a Xamarin.Essentials EmailMessage through chained calls. Each method changes one shared
 * message and returns the builder, and Build hands that message out. GenerateBodyWith can fill the
 * body by rendering a Liquid template with Fluid and can attach the files referenced by the body
 * data.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Services.Email
{
    using Fluid;

    public class EmailMessageBuilder : IEmailMessageBuilder
    {
        private readonly EmailMessage _email;

        public EmailMessageBuilder()
        {
            // New messages start as plain text. Only BodyAsHtml switches the format;
            // GenerateBodyWith leaves it as it is.
            _email = new EmailMessage
            {
                BodyFormat = EmailBodyFormat.PlainText
            };
        }

        /// <summary>
        /// Returns the same instance the builder keeps changing, so builder calls made after Build
        /// still alter the returned message.
        /// </summary>
        public EmailMessage Build() => _email;

        public IEmailMessageBuilder Subject(string subject)
        {
            // A null or empty subject is ignored and any earlier subject stays. Unlike addresses,
            // a whitespace-only subject is kept.
            if (!string.IsNullOrEmpty(subject))
            {
                _email.Subject = subject;
            }

            return this;
        }

        public IEmailMessageBuilder To(string to)
        {
            // Null, empty or whitespace-only addresses are skipped, leaving the recipient list
            // unchanged.
            if (!string.IsNullOrWhiteSpace(to))
            {
                _email.To.Add(to);
            }

            return this;
        }

        public IEmailMessageBuilder To(IEnumerable<string> to)
        {
            // Unlike the single-address overload, every entry is added as given, with no blank
            // check.
            _email.To.AddRange(to);

            return this;
        }

        public IEmailMessageBuilder Cc(string cc)
        {
            if (!string.IsNullOrWhiteSpace(cc))
            {
                _email.Cc.Add(cc);
            }

            return this;
        }

        public IEmailMessageBuilder Cc(IEnumerable<string> cc)
        {
            _email.Cc.AddRange(cc);

            return this;
        }

        public IEmailMessageBuilder Bcc(string bcc)
        {
            if (!string.IsNullOrWhiteSpace(bcc))
            {
                _email.Bcc.Add(bcc);
            }

            return this;
        }

        public IEmailMessageBuilder Bcc(IEnumerable<string> bcc)
        {
            _email.Bcc.AddRange(bcc);

            return this;
        }

        public IEmailMessageBuilder Body(string body)
        {
            if (!string.IsNullOrEmpty(body))
            {
                _email.Body = body;
            }

            return this;
        }

        public IEmailMessageBuilder Attachment(Xamarin.Essentials.EmailAttachment attachment)
        {
            if (attachment != null)
            {
                _email.Attachments.Add(attachment);
            }

            return this;
        }

        public IEmailMessageBuilder BodyAsHtml()
        {
            _email.BodyFormat = EmailBodyFormat.Html;

            return this;
        }


        public IEmailMessageBuilder GenerateBodyWith(EmailBodyData emailBodyData, IEmailMessageTemplate emailTemplate, bool includeAttachments)
        {
            FluidParser parser = new FluidParser();

            // The body is replaced only when the data and the template are both present and the
            // template text parses. Otherwise the builder comes back unchanged.
            if (emailBodyData != null
                && emailTemplate != null
                && parser.TryParse(emailTemplate.Data, out var template))
            {
                var options = new TemplateOptions();

                // Fluid exposes members only of registered types. The runtime type of the data and
                // the attachment type are registered so the template can read their properties
                // through the email variable.
                options.MemberAccessStrategy.Register(emailBodyData.GetType());
                options.MemberAccessStrategy.Register<Interfaces.Email.EmailAttachment>();

                var ctx = new TemplateContext(options);

                ctx.SetValue("email", emailBodyData);

                var bodyText = template.Render(ctx);

                // Rendering overwrites any body set earlier with Body.
                _email.Body = bodyText;

                // Each attachment link's LocalPath becomes a file attachment. These are appended
                // after any attachments added through Attachment.
                if (includeAttachments && emailBodyData.AttachmentLinks?.Any() == true)
                {
                    _email.Attachments.AddRange(emailBodyData.AttachmentLinks.Select(x => new Xamarin.Essentials.EmailAttachment(x.LocalPath)).ToList());
                }
            }


            return this;
        }
    }
}
