using System;
using System.Collections.Generic;
using System.IO;
using ALTEVO.CALLAREL.Client.Interfaces;
using System.Linq;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Email;
using ALTEVO.CALLAREL.Client.Models.Email;
using WELDAVIK.DataModel.Enums.Confirmation;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services.Email
{
    public class EmailTemplateProvider : IEmailTemplateProvider
    {
        /// <summary>
        /// The dependencies are wrapped in Lazy, so each service is only resolved the first time
        /// its Value is read.
        /// </summary>
        private readonly Lazy<IMediaService> _mediaService;

        private Lazy<IAttachmentService> _attachmentService { get; }
        private Lazy<ILocalizer> Localizer { get; }
        Lazy<IEmailSettings> EmailSettings { get; }

        public EmailTemplateProvider(
    Lazy<IMediaService> mediaService, 
    Lazy<IAttachmentService> attachmentService,
    Lazy<IEmailSettings> emailSettings,
    Lazy<ILocalizer> localizer)
        {
            // Null dependencies are rejected here with ArgumentNullException. The settings
            // dependency goes through Ensure.NotNull instead.
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            _attachmentService = attachmentService ?? throw new ArgumentNullException(nameof(attachmentService));
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));

            Ensure.NotNull(emailSettings);
            EmailSettings = emailSettings;
        }


        public List<IEmailMessageTemplate> GetDefaultTemplates()
        {
            // Returns the HTML default first, then the text default.
            var result = new List<IEmailMessageTemplate>();

            var emailMessageTemplate = GetDefaultTemplate(EmailTemplateFormat.Html);
            if (emailMessageTemplate != null)
            {
                result.Add(emailMessageTemplate);
            }

            emailMessageTemplate = GetDefaultTemplate(EmailTemplateFormat.Txt);
            if (emailMessageTemplate != null)
            {
                result.Add(emailMessageTemplate);
            }

            return result;
        }

        public IEmailMessageTemplate GetDefaultTemplate(EmailTemplateFormat templateFormat)
        {
            switch (templateFormat)
            {
                case EmailTemplateFormat.Txt:
                    // Defaults carry their content from the assembly, so they are marked
                    // Downloaded and have no attachment id.
                    return new EmailMessageTemplate
                    {
                        Name = Localizer.Value.GetText("Eml_NameOfDefaultTxtTemplate"),
                        TemplateFormat = EmailTemplateFormat.Txt,
                        Data = ResourceLoader.GetEmbeddedResourceString(ResourceLoader.CurrentAssembly, "email_txt_template.txt"),
                        ContentStatus = AttachmentCloudStatus.Downloaded
                    };

                case EmailTemplateFormat.Html:
                    return new EmailMessageTemplate
                    {
                        Name = Localizer.Value.GetText("Eml_NameOfDefaultHtmlTemplate"),
                        TemplateFormat = EmailTemplateFormat.Html,
                        Data = ResourceLoader.GetEmbeddedResourceString(ResourceLoader.CurrentAssembly, "email_html_template.html"),
                        ContentStatus = AttachmentCloudStatus.Downloaded
                    };
                default:
                    // Any format other than Txt or Html throws, so callers must pass a known enum
                    // value.
                    throw new UnexpectedEnumValueException<EmailTemplateFormat>(templateFormat);
            }
        }

        public async Task OpenDefaultTemplate(EmailTemplateFormat emailTemplateFormat)
        {
            var template = GetDefaultTemplate(emailTemplateFormat);

            if (template != null)
            {
                // The file name is the localized name plus the lowercased enum name. For example,
                // Html gives "<name>.html" and Txt gives "<name>.txt".
                await _mediaService.Value.OpenAsFile(template.Data, template.Name + "." + emailTemplateFormat.ToString().ToLower());
            }
        }

        public async Task<IEmailMessageTemplate> SyncTemplateAsync(IEmailMessageTemplate template, bool force)
        {
            // If no attachment is found, the sync is skipped. The re-read then also finds nothing,
            // and _GetTemplate throws ArgumentNullException.
            var attachment = await _attachmentService.Value.GetAttachmentAsync(template.AttachmentId);

            if (attachment != null)
            {
                if (force)
                {
                    attachment.LocalStoragePath = "";
                    attachment.Md5 = "";
                    attachment.CloudStatus = AttachmentCloudStatus.ToDownload;
                }
                await _attachmentService.Value.SyncAttachmentAsync(attachment, ignoreConnectionSettingsAttachmentInfo: true, ignoreConnectionSettingsAttachmentContent: true);
            }

            // The attachment is read again after the sync, so the template is built from the
            // record as it stands afterwards.
            attachment = await _attachmentService.Value.GetAttachmentAsync(template.AttachmentId);

            return await _GetTemplate(attachment);
        }

        public async Task<List<IEmailMessageTemplate>> GetTemplatesAsync(Interfaces.MyTasks.IOrderItem orderItem)
        {
            var attachments = await _attachmentService.Value.GetAttachmentsAsync(orderItem, IndmAttachmentType.MailTemplate);

            // Attachments of the order item take precedence. The global MailTemplate attachments
            // are used only when the item has none.
            if (attachments.IsNullOrEmpty())
            {
                attachments = await _attachmentService.Value.GetAttachmentsAsync(IndmAttachmentType.MailTemplate);
            }

            var result = new List<IEmailMessageTemplate>();

            foreach (var attachment in attachments)
            {
                var template = await _GetTemplate(attachment);
                if (template != null)
                {
                    result.Add(template);
                }
            }

            if (this.EmailSettings.Value.ShowDefaultEmailTemplates)
            {
                result.AddRange(GetDefaultTemplates());
            }

            // on UWP support only Txt email template
            if (Device.RuntimePlatform == "UWP")
            {
                // On UWP only HTML is removed and the configured format is ignored, so text
                // templates from both sources remain.
                return result.Where(t => t.TemplateFormat != EmailTemplateFormat.Html).ToList();
            }

            // Elsewhere, only templates matching the configured format are kept, defaults
            // included.
            return result.Where(t => t.TemplateFormat == this.EmailSettings.Value.EmailTemplateFormat).ToList();
        }


        private async Task<IEmailMessageTemplate> _GetTemplate(IAttachment attachment)
        {
            if (attachment == null)
            {
                throw new ArgumentNullException(nameof(attachment));
            }

            var emailTemplate = new EmailMessageTemplate
            {
                Name = attachment.Name,
                TemplateFormat = _GetTemplateFormat(attachment.MediaType),
                ContentStatus = AttachmentCloudStatus.ToDownload,
                AttachmentId = attachment.IndmAttachmentId
            };

            if (string.IsNullOrEmpty(attachment.LocalStoragePath))
            {
                return emailTemplate;
            }


            try
            {
                // The whole stream is read into Data, and the reader disposes the stream when
                // done.
                using (var sr = new StreamReader(await _attachmentService.Value.GetAttachmentStreamAsync(attachment)))
                {
                    var emailTemplateContent = sr.ReadToEnd();

                    // The downloaded template keeps the attachment id so it can be re-synced.
                    return new EmailMessageTemplate
                    {
                        Name = attachment.Name,
                        TemplateFormat = _GetTemplateFormat(attachment.MediaType),
                        Data = emailTemplateContent,
                        ContentStatus = AttachmentCloudStatus.Downloaded,
                        AttachmentId = attachment.IndmAttachmentId
                    };
                }
            }
            catch
            {
                return emailTemplate;
            }
        }

        /// <summary>
        /// Maps a template format to a media type. Formats other than Txt and Html map to Other.
        /// </summary>
        private MediaTypeEnum _GetMediaType(EmailTemplateFormat templateFormat)
        {
            switch (templateFormat)
            {
                case EmailTemplateFormat.Txt: return MediaTypeEnum.Txt;
                case EmailTemplateFormat.Html: return MediaTypeEnum.Html;
                default: return MediaTypeEnum.Other;
            }
        }
        /// <summary>
        /// Anything except Html is treated as text. For example, an attachment with media type
        /// Other yields a Txt template.
        /// </summary>
        private EmailTemplateFormat _GetTemplateFormat(MediaTypeEnum mediaType)
        {
            switch (mediaType)
            {
                case MediaTypeEnum.Txt: return EmailTemplateFormat.Txt;
                case MediaTypeEnum.Html: return EmailTemplateFormat.Html;
                default: return EmailTemplateFormat.Txt;
            }
        }

        public async Task SyncTemplatesAsync()
        {
            // Syncs all attachments of type MailTemplate in one call.
            await _attachmentService.Value.SyncAttachmentsAsync(true, true, IndmAttachmentType.MailTemplate);
        }

        public async Task<bool> ExistsOnLocalStorageAsync(IEmailMessageTemplate template)
        {
            // A template that already holds non-blank Data counts as present without any
            // attachment lookup.
            if (!template.Data.IsNullOrWhiteSpace())
            {
                return true;
            }

            var attachment = await _attachmentService.Value.GetAttachmentAsync(template.AttachmentId);

            return await _attachmentService.Value.ExistsOnLocalStorage(attachment);
        }

        public async Task<bool> ShouldRequestDownloadAsync(IEmailMessageTemplate template)
        {
            if (!template.Data.IsNullOrWhiteSpace())
            {
                return false;
            }

            var attachment = await _attachmentService.Value.GetAttachmentAsync(template.AttachmentId);

            return attachment.CloudStatus == AttachmentCloudStatus.ToDownload || !await _attachmentService.Value.ExistsOnLocalStorage(attachment);
        }
    }
}
