/*
 * Serves protocol templates without a backend. A fixed in-memory list of four attachments is built
 * in the constructor, while template content comes from the IProtocolSettings defaults rather than
 * from the attachment passed in. Document templates are returned as Syncfusion WordDocument
 * objects and HTML templates as strings. The open methods save a default template into the
 * settings' temp folder and pass its path to IMediaService to display. The sync methods only wait,
 * and the storage checks report every template as local and never needing download.
 */
namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using ALTEVO.CALLAREL.Client.Extensions;
    using ALTEVO.CALLAREL.Client.DataModelLocal;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
    using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
    using ALTEVO.CALLAREL.Client.Models;
    using WELDAVIK.DataModel.Enums.Confirmation;
    using PCLExt.FileStorage;
    using PCLExt.FileStorage.Files;
    using Syncfusion.DocIO.DLS;

    public class MockProtocolTemplateService :
        IProtocolTemplateService
    {
        /// <summary>
        /// Ids of the two regular template attachments built in _CreateData.
        /// </summary>
        public const string MockProtocolTemplateId1 = "mockTemplate1";
        public const string MockProtocolTemplateId2 = "mockTemplate2";
        /// <summary>
        /// Ids of the two signature template attachments built in _CreateData.
        /// </summary>
        public const string MockProtocolSignatureTemplateId1 = "mockSignatureTemplate1";
        public const string MockProtocolSignatureTemplateId2 = "mockSignatureTemplate2";

        /// <summary>
        /// Both dependencies are Lazy, and the constructor never reads Value, so the real services
        /// are only resolved on the first method call that uses them.
        /// </summary>
        private readonly Lazy<IMediaService> _mediaService;
        private readonly Lazy<IProtocolSettings> _protocolSettings;
        /// <summary>
        /// Holds both regular and signature templates together; the query methods tell them apart
        /// by AttachmentType and MediaType.
        /// </summary>
        private readonly List<IAttachment> _templates = new List<IAttachment>();

        public MockProtocolTemplateService(
            Lazy<IMediaService> mediaService,
            Lazy<IProtocolSettings> protocolSettings)
        {
            _mediaService = mediaService ?? throw new ArgumentNullException(nameof(mediaService));
            _protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
            // Runs only after both null checks, so the list is filled exactly once per instance.
            _CreateData();
        }

        /// <summary>
        /// The attachment argument is ignored. Docx output returns the default Doc template, and
        /// any other format, including Html, returns the default PDF template. There is no await,
        /// so the task completes synchronously.
        /// </summary>
        public async Task<WordDocument> GetDocTemplate(IAttachment protocolTemplate) => _protocolSettings.Value.ProtocolOutputFileFormat == ProtocolOutputFormat.Docx
            ? _protocolSettings.Value.DefaultDocTemplate
            : _protocolSettings.Value.DefaultPdfTemplate;

        /// <summary>
        /// Reads the file at AppStoragePath, and FormatType.Automatic lets Syncfusion detect
        /// whether it is a doc or docx.
        /// </summary>
        public async Task<WordDocument> GetDocTemplate(IMediaInfo templateMedia)
        {
            if (templateMedia == null) throw new ArgumentNullException(nameof(templateMedia));
            return new WordDocument(await new FileFromPath(templateMedia.AppStoragePath).OpenAsync(
                PCLExt.FileStorage.FileAccess.Read), Syncfusion.DocIO.FormatType.Automatic);
        }

        /// <summary>
        /// Ignores the attachment and always returns the settings' default HTML text.
        /// </summary>
        public async Task<string> GetHtmlTemplate(IAttachment protocolTemplate) =>
            _protocolSettings.Value.DefaultHtmlTemplate;

        /// <summary>
        /// Reads the whole file as text; disposing the reader also closes the opened file stream.
        /// </summary>
        public async Task<string> GetHtmlTemplate(IMediaInfo templateMedia)
        {
            if (templateMedia == null) throw new ArgumentNullException(nameof(templateMedia));
            using (StreamReader streamReader = new StreamReader(await new FileFromPath(templateMedia.AppStoragePath).OpenAsync(
                PCLExt.FileStorage.FileAccess.Read)))
                return streamReader.ReadToEnd();
        }

        public async Task OpenDefaultTemplate(ProtocolOutputFormat protocolOutputFormat)
        {
            // The temp folder is fetched before the switch, so it is requested even when the
            // format later turns out to be unsupported.
            IFolder tempFolder = await _protocolSettings.Value.GetTempFolder();
            switch (protocolOutputFormat)
            {
                case ProtocolOutputFormat.Pdf:
                    // Writes the default PDF template document to the temp folder under the
                    // configured file name, then opens the saved file's path.
                    var pdfFile = await _protocolSettings.Value.DefaultPdfTemplate.SaveAs(tempFolder,
                        _protocolSettings.Value.DefaultPdfTemplateFileName, Syncfusion.DocIO.FormatType.Docx);
                    await _mediaService.Value.OpenTempFileAsync(pdfFile.Path);
                    break;
                case ProtocolOutputFormat.Docx:
                    var docxFile = await _protocolSettings.Value.DefaultDocTemplate.SaveAs(tempFolder,
                        _protocolSettings.Value.DefaultDocTemplateFileName, Syncfusion.DocIO.FormatType.Docx);
                    await _mediaService.Value.OpenTempFileAsync(docxFile.Path);
                    break;
                case ProtocolOutputFormat.Html:
                    // SaveToFile may yield null, and in that case nothing is opened and no error
                    // is raised.
                    var htmlFile = await _protocolSettings.Value.DefaultHtmlTemplate.SaveToFile(
                        _protocolSettings.Value.DefaultHtmlTemplateFileName, tempFolder);
                    if (htmlFile != null) await _mediaService.Value.OpenTempFileAsync(htmlFile.Path);
                    break;
                // Any enum value other than the three handled ones throws.
                default: throw new UnexpectedEnumValueException<ProtocolOutputFormat>(protocolOutputFormat);
            }
        }

        /// <summary>
        /// Mirrors OpenDefaultTemplate but uses the signature variants of each default template and
        /// file name.
        /// </summary>
        public async Task OpenDefaultSignatureTemplate(ProtocolOutputFormat protocolOutputFormat)
        {
            IFolder tempFolder = await _protocolSettings.Value.GetTempFolder();
            switch (protocolOutputFormat)
            {
                case ProtocolOutputFormat.Pdf:
                    var pdfFile = await _protocolSettings.Value.DefaultPdfSignatureTemplate.SaveAs(tempFolder,
                        _protocolSettings.Value.DefaultPdfSignatureTemplateFileName,
                        Syncfusion.DocIO.FormatType.Docx);
                    await _mediaService.Value.OpenTempFileAsync(pdfFile.Path);
                    break;
                case ProtocolOutputFormat.Docx:
                    var docxFile = await _protocolSettings.Value.DefaultDocSignatureTemplate.SaveAs(tempFolder,
                        _protocolSettings.Value.DefaultDocSignatureTemplateFileName,
                        Syncfusion.DocIO.FormatType.Docx);
                    await _mediaService.Value.OpenTempFileAsync(docxFile.Path);
                    break;
                case ProtocolOutputFormat.Html:
                    var htmlFile = await _protocolSettings.Value.DefaultHtmlSignatureTemplate.SaveToFile(
                        _protocolSettings.Value.DefaultHtmlSignatureTemplateFileName, tempFolder);
                    if (htmlFile != null) await _mediaService.Value.OpenTempFileAsync(htmlFile.Path);
                    break;
                default: throw new UnexpectedEnumValueException<ProtocolOutputFormat>(protocolOutputFormat);
            }
        }

        /// <summary>
        /// Ignores the given template and opens the default for the currently configured output
        /// format.
        /// </summary>
        public async Task OpenTemplateAsync(IAttachment template) =>
            await OpenDefaultTemplate(_protocolSettings.Value.ProtocolOutputFileFormat);

        /// <summary>
        /// orderItem is not used, so every matching template is returned whatever order item it
        /// belongs to. Docx and Pdf share the Document media type, while Html uses the Html media
        /// type.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetTemplatesAsync(IOrderItem orderItem,
            ProtocolOutputFormat outputFormat)
        {
            switch (outputFormat)
            {
                case ProtocolOutputFormat.Docx:
                case ProtocolOutputFormat.Pdf:
                    return _templates.Where(x =>
                            x.MediaType == MediaTypeEnum.Document &&
                            x.AttachmentType == IndmAttachmentType.Template)
                        .ToList();

                case ProtocolOutputFormat.Html:
                    return _templates.Where(x =>
                            x.MediaType == MediaTypeEnum.Html &&
                            x.AttachmentType == IndmAttachmentType.Template)
                        .ToList();
            }

            // Formats not listed above return null, not an empty collection.
            return default;
        }

        /// <summary>
        /// Same mapping as GetTemplatesAsync, but it selects SignatureTemplate attachments.
        /// </summary>
        public async Task<ICollection<IAttachment>> GetSignatureTemplatesAsync(IOrderItem orderItem,
            ProtocolOutputFormat outputFormat)
        {
            switch (outputFormat)
            {
                case ProtocolOutputFormat.Docx:
                case ProtocolOutputFormat.Pdf:
                    return _templates.Where(x =>
                            x.MediaType == MediaTypeEnum.Document &&
                            x.AttachmentType == IndmAttachmentType.SignatureTemplate)
                        .ToList();

                case ProtocolOutputFormat.Html:
                    return _templates.Where(x =>
                            x.MediaType == MediaTypeEnum.Html && x.AttachmentType == IndmAttachmentType.SignatureTemplate)
                        .ToList();
            }

            return default;
        }

        /// <summary>
        /// Only waits three seconds; no template is fetched or changed.
        /// </summary>
        public async Task SyncTemplatesAsync()
        {
            await Task.Delay(3000);
        }

        /// <summary>
        /// Only waits three seconds, like SyncTemplatesAsync.
        /// </summary>
        public async Task SyncSignatureTemplateContentAsync()
        {
            await Task.Delay(3000);
        }

        private void _CreateData()
        {
            var pt = new Attachment
            {
                Id = MockProtocolTemplateId1,
                AttachmentType = IndmAttachmentType.Template,
                MimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                OrderItemId = MockServiceOrderItemService.ServiceOrderItem.Id,
                CloudStatus = AttachmentCloudStatus.Downloaded,
                LocalStoragePath = "Some local storage path",
                Name = "Work report protocol template"
            };

            var pt1 = new Attachment
            {
                Id = MockProtocolTemplateId2,
                AttachmentType = IndmAttachmentType.Template,
                MimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                OrderItemId = MockServiceOrderItemService.ProjectOrderItem.Id,
                CloudStatus = AttachmentCloudStatus.ToDownload,
                LocalStoragePath = "Some local storage path",
                Name = "Special report protocol template"
            };

            _templates.Add(pt);
            _templates.Add(pt1);

            var st = new Attachment
            {
                Id = MockProtocolSignatureTemplateId1,
                AttachmentType = IndmAttachmentType.SignatureTemplate,
                MimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                OrderItemId = MockServiceOrderItemService.ServiceOrderItem.Id,
                CloudStatus = AttachmentCloudStatus.Downloaded,
                LocalStoragePath = "Some local storage path",
                Name = "Demo signature template 1"
            };

            var st1 = new Attachment
            {
                Id = MockProtocolSignatureTemplateId2,
                AttachmentType = IndmAttachmentType.SignatureTemplate,
                MimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
                OrderItemId = MockServiceOrderItemService.ProjectOrderItem.Id,
                CloudStatus = AttachmentCloudStatus.ToDownload,
                LocalStoragePath = "Some local storage path",
                Name = "Signature template demo 2"
            };

            _templates.Add(st);
            _templates.Add(st1);
        }

        /// <summary>
        /// These are constant results, so callers always treat a template as present and never
        /// request a download, whatever its CloudStatus.
        /// </summary>
        public async Task<bool> ExistsOnLocalStorageAsync(IAttachment template) => true;
        public async Task<bool> ShouldRequestDownloadAsync(IAttachment template) => false;
    }
}
