/*
 * Loads protocol templates either as Syncfusion WordDocument objects or as HTML text, reading them
 * from an attachment stream or from a file in app storage. It also writes the default templates
 * held in protocol settings into a temp folder and opens them through the media service. Template
 * lookup goes through the attachment service: attachments of a template type are fetched for an
 * order item and filtered by the media type that suits the output format. If nothing is left, the
 * same filter is applied to all attachments of that type. Syncing and opening are passed straight
 * on to the attachment service.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using PCLExt.FileStorage.Folders;
using Syncfusion.DocIO.DLS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class ProtocolTemplateService : IProtocolTemplateService
    {
        #region "Fields"

        /// <summary>
        /// Held as Lazy so each dependency is only resolved on its first .Value access, not when
        /// this service is built.
        /// </summary>
        private readonly System.Lazy<IMediaService> _mediaService;
        private readonly System.Lazy<Interfaces.Attachments.IAttachmentService> _attachmentService;
        private readonly System.Lazy<IProtocolSettings> _protocolSettings;

        #endregion

        #region "Ctors and Dtor"

        /// <summary>
        /// Only the Lazy wrappers are null-checked here; the wrapped services are resolved later,
        /// so a failing factory surfaces on first use rather than in the constructor.
        /// </summary>
        public ProtocolTemplateService(Lazy<IMediaService> mediaService, Lazy<ILocalEnvironmentService> scopeService, Lazy<Interfaces.Attachments.IAttachmentService> attachmentservice, Lazy<IProtocolSettings> protocolSettings)
        {
            this._mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            this._attachmentService = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            this._protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
        }

        #endregion

        #region "Public Methods"

        public async Task<WordDocument> GetDocTemplate(IAttachment protocolTemplate)
        {
            protocolTemplate = protocolTemplate ?? throw new ArgumentNullException(nameof(protocolTemplate));

            // FormatType.Automatic lets DocIO detect the Word format from the stream content; the
            // stream is handed to the WordDocument and not disposed here.
            return new WordDocument(await _attachmentService.Value.GetAttachmentStreamAsync(protocolTemplate, true), Syncfusion.DocIO.FormatType.Automatic);
        }

        public async Task<WordDocument> GetDocTemplate(IMediaInfo templateMedia)
        {
            templateMedia = templateMedia ?? throw new ArgumentNullException(nameof(templateMedia));

            // The file at AppStoragePath must already exist locally; it is opened read-only and
            // the stream passes to the WordDocument.
            var ms = await new FileFromPath(templateMedia.AppStoragePath).OpenAsync(PCLExt.FileStorage.FileAccess.Read);
            return new WordDocument(ms, Syncfusion.DocIO.FormatType.Automatic);
        }

        public async Task<string> GetHtmlTemplate(IAttachment protocolTemplate)
        {
            protocolTemplate = protocolTemplate ?? throw new ArgumentNullException(nameof(protocolTemplate));

            var stream = await _attachmentService.Value.GetAttachmentStreamAsync(protocolTemplate, true);

            // Disposing the StreamReader also disposes the attachment stream; the whole content is
            // read as one string.
            using (var sr = new StreamReader(stream))
                return sr.ReadToEnd();
        }

        public async Task<string> GetHtmlTemplate(IMediaInfo templateMedia)
        {
            templateMedia = templateMedia ?? throw new ArgumentNullException(nameof(templateMedia));

            var stream = await new FileFromPath(templateMedia.AppStoragePath).OpenAsync(PCLExt.FileStorage.FileAccess.Read);

            // Same reading path as the attachment overload, but the source is a local file opened
            // read-only.
            using (var sr = new StreamReader(stream))
                return sr.ReadToEnd();
        }

        /// <summary>
        /// Each format writes its default template under its configured file name with
        /// ReplaceExisting, so repeated calls overwrite the previous temp copy before it is opened.
        /// </summary>
        public async Task OpenDefaultTemplate(ProtocolOutputFormat protocolOutputFormat)
        {
            var tempFolder = await _protocolSettings.Value.GetTempFolder();

            switch (protocolOutputFormat)
            {
                case ProtocolOutputFormat.Pdf:

                    // The Pdf default is a Word document and is written in Docx format, the same
                    // as the Docx case.
                    var pdfFile = await _protocolSettings.Value.DefaultPdfTemplate.SaveAs(tempFolder, _protocolSettings.Value.DefaultPdfTemplateFileName, Syncfusion.DocIO.FormatType.Docx, CreationCollisionOption.ReplaceExisting);

                    await _mediaService.Value.OpenTempFileAsync(pdfFile.Path);
                    break;

                case ProtocolOutputFormat.Docx:

                    var docFile = await _protocolSettings.Value.DefaultDocTemplate.SaveAs(tempFolder, _protocolSettings.Value.DefaultDocTemplateFileName, Syncfusion.DocIO.FormatType.Docx, CreationCollisionOption.ReplaceExisting);

                    await _mediaService.Value.OpenTempFileAsync(docFile.Path);
                    break;

                case ProtocolOutputFormat.Html:

                    var htmlFile = await _protocolSettings.Value.DefaultHtmlTemplate.SaveToFile(_protocolSettings.Value.DefaultHtmlTemplateFileName, tempFolder, CreationCollisionOption.ReplaceExisting);

                    // SaveToFile can yield null here; then nothing is opened and no error is
                    // raised.
                    if (htmlFile != null)
                        await _mediaService.Value.OpenTempFileAsync(htmlFile.Path);

                    break;

                default:
                    // Any ProtocolOutputFormat value without a case above ends here with an
                    // exception.
                    throw new UnexpectedEnumValueException<ProtocolOutputFormat>(protocolOutputFormat);
            }
        }

        /// <summary>
        /// Same flow as OpenDefaultTemplate, but it uses the signature template and file name of
        /// each format.
        /// </summary>
        public async Task OpenDefaultSignatureTemplate(ProtocolOutputFormat protocolOutputFormat)
        {
            var tempFolder = await _protocolSettings.Value.GetTempFolder();

            switch (protocolOutputFormat)
            {
                case ProtocolOutputFormat.Pdf:

                    var pdfFile = await _protocolSettings.Value.DefaultPdfSignatureTemplate.SaveAs(tempFolder, _protocolSettings.Value.DefaultPdfSignatureTemplateFileName, Syncfusion.DocIO.FormatType.Docx, CreationCollisionOption.ReplaceExisting);

                    await _mediaService.Value.OpenTempFileAsync(pdfFile.Path);
                    break;

                case ProtocolOutputFormat.Docx:

                    var docFile = await _protocolSettings.Value.DefaultDocSignatureTemplate.SaveAs(tempFolder, _protocolSettings.Value.DefaultDocSignatureTemplateFileName, Syncfusion.DocIO.FormatType.Docx, CreationCollisionOption.ReplaceExisting);

                    await _mediaService.Value.OpenTempFileAsync(docFile.Path);
                    break;

                case ProtocolOutputFormat.Html:

                    var htmlFile = await _protocolSettings.Value.DefaultHtmlSignatureTemplate.SaveToFile(_protocolSettings.Value.DefaultHtmlSignatureTemplateFileName, tempFolder, CreationCollisionOption.ReplaceExisting);

                    if (htmlFile != null)
                        await _mediaService.Value.OpenTempFileAsync(htmlFile.Path);

                    break;

                default:
                    throw new UnexpectedEnumValueException<ProtocolOutputFormat>(protocolOutputFormat);
            }
        }

        public async Task OpenTemplateAsync(IAttachment template)
        {
            await _attachmentService.Value.OpenAttachmentAsync(template);
        }

        /// <summary>
        /// Differs from GetSignatureTemplatesAsync only in the attachment type passed on.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetTemplatesAsync(IOrderItem orderItem, ProtocolOutputFormat outputFormat)
        {
            return await _GetTemplateAsync(orderItem, outputFormat, IndmAttachmentType.Template);
        }

        public async Task<ICollection<IAttachment>> GetSignatureTemplatesAsync(IOrderItem orderItem, ProtocolOutputFormat outputFormat)
        {
            return await _GetTemplateAsync(orderItem, outputFormat, IndmAttachmentType.SignatureTemplate);
        }

        public async Task SyncTemplatesAsync()
        {
            await _attachmentService.Value.SyncAttachmentsAsync(true, true, IndmAttachmentType.Template);
        }

        public async Task SyncSignatureTemplateContentAsync()
        {
            await _attachmentService.Value.SyncContentFor(IndmAttachmentType.SignatureTemplate);
        }

        /// <summary>
        /// Example: the order item has one Html and one Document template, and the output is Pdf,
        /// so only the Document one is returned. If the order item only has Html templates and the
        /// output is Docx, the filter leaves nothing, so all Template attachments are fetched
        /// without the order item and filtered again.
        /// </summary>
        private async Task<ICollection<IAttachment>> _GetTemplateAsync(IOrderItem orderItem, ProtocolOutputFormat outputFormat, IndmAttachmentType templateType)
        {
            var result = await _attachmentService.Value.GetAttachmentsAsync(orderItem, templateType);

            result = _GetTemplatesFilteredByOutputFormat(outputFormat, result);

            if (result.IsNullOrEmpty())
            {
                result = await _attachmentService.Value.GetAttachmentsAsync(templateType);

                // An empty or null fallback result is returned as it is, without filtering.
                if (!result.IsNullOrEmpty())
                    result = _GetTemplatesFilteredByOutputFormat(outputFormat, result);
            }
            return result;
        }

        /// <summary>
        /// Pdf and Docx both keep Document attachments and Html keeps Html ones, each as a new
        /// list; any other format returns the input collection unchanged.
        /// </summary>
        private static ICollection<IAttachment> _GetTemplatesFilteredByOutputFormat(ProtocolOutputFormat outputFormat, ICollection<IAttachment> result)
        {
            switch (outputFormat)
            {
                case ProtocolOutputFormat.Pdf:
                case ProtocolOutputFormat.Docx:
                    result = result.Where(x => x.MediaType == MediaTypeEnum.Document).ToList();
                    break;
                case ProtocolOutputFormat.Html:
                    result = result.Where(x => x.MediaType == MediaTypeEnum.Html).ToList();
                    break;
            }

            return result;
        }

        #endregion

        public async Task<bool> ExistsOnLocalStorageAsync(IAttachment template)
        {
            return await _attachmentService.Value.ExistsOnLocalStorage(template);
        }
        public async Task<bool> ShouldRequestDownloadAsync(IAttachment template)
        {
            var result = (template.CloudStatus == DataModelLocal.AttachmentCloudStatus.ToDownload) ||
                        (!await _attachmentService.Value.ExistsOnLocalStorage(template));
            return result;
        }
    }
}
