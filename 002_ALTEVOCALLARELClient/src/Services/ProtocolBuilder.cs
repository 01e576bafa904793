/*
 * Produces protocol documents for a task as Word, PDF or HTML files, writes signatures into stored
 * protocols, merges several protocols into one file, and converts Word protocols to PDF.
 * Generation first fetches the report data from the data service. It then either mail-merges that
 * data into a Syncfusion Word template, saved as .docx or .pdf, or renders it through a Fluid
 * template into HTML. During the merge, event handlers turn DownloadLink fields into hyperlinks
 * and Thumbnail fields into scaled images. Signing resolves the attachment under the local storage
 * root and branches on its media type. The _isChanged field is per-call state for Word signing,
 * reset at its start and set by the helpers it calls.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Protocols;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using Fluid;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using Syncfusion.DocIO;
using Syncfusion.DocIO.DLS;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Interactive;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public partial class ProtocolBuilder : Interfaces.Protocols.IProtocolBuilder
    {
        /// <summary>
        /// Collaborators injected through the constructor: report data, template loading, default
        /// templates and size settings, the local storage root, culture for HTML rendering, and
        /// timed analytics.
        /// </summary>
        private readonly IProtocolDataService _protocolDataService;
        private readonly ILocalizer _localizer;
        private readonly IProtocolTemplateService _protocolTemplateService;
        private readonly IProtocolSettings _protocolSettings;
        private readonly ILocalEnvironmentService _scopeService;
        private readonly IAnalyticLogger _logger;

        /// <summary>
        /// Set to true by the Word signature helpers whenever a picture or text field is written.
        /// _WriteSignatureToDocx resets it before scanning and reads it afterwards to decide
        /// whether to save.
        /// </summary>
        private bool _isChanged = false;

        /// <summary>
        /// Every dependency is required; a null argument throws ArgumentNullException naming that
        /// parameter.
        /// </summary>
        public ProtocolBuilder(IProtocolDataService protocolDataService, IProtocolTemplateService protocolTemplateService, ILocalEnvironmentService scopeService, IProtocolSettings protocolSettings, ILocalizer localizer, IAnalyticLogger logger)
        {
            _protocolDataService = protocolDataService ?? throw new ArgumentNullException(nameof(protocolDataService));
            _protocolTemplateService = protocolTemplateService ?? throw new ArgumentNullException(nameof(protocolTemplateService));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _protocolSettings = protocolSettings ?? throw new ArgumentNullException(nameof(protocolSettings));
            _scopeService = scopeService ?? throw new ArgumentNullException(nameof(scopeService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Generates a protocol from the default templates in the settings, and the output format
        /// alone picks the template. The report data is fetched before the timed analytic scope
        /// opens, so the logged duration covers only rendering and saving. A format outside the
        /// three cases leaves the result null.
        /// </summary>
        public async Task<IFile> GenerateProtocolAsync(IMyTask myTask, IFolder targetFolder, ProtocolOutputFormat protocolOutputFormat, string name, WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentUsageType usageType, bool isSummaryProtocol, bool isIncludeFinished = false, bool isIncludeUnfinished = false)
        {
            var data = await _protocolDataService.GetReportData(myTask, usageType, isSummaryProtocol, isIncludeFinished, isIncludeUnfinished);
            IFile protocol = null;
            // The timed entry is closed when the using block disposes it, right after the chosen
            // generator has finished writing the file.
            using (_logger.LogTimedAnalytic("ProtocolGeneration", "Generation of protocol", new Dictionary<string, string>
            {
                { "ProtocolName", name },
                { "Template", "default" },
                { "MyTaskId", myTask.Id },
                { "UsageType", usageType.ToString() },
                { "OutputFormat", protocolOutputFormat.ToString() }
            }))
            {
                // Word and PDF output both come from a Word template; only the save step differs.
                // HTML output uses a text template rendered by Fluid.
                switch (protocolOutputFormat)
                {
                    case ProtocolOutputFormat.Docx:
                        var docTemplate = _protocolSettings.DefaultDocTemplate;
                        protocol = await _GenerateDocProtocol(data, docTemplate, targetFolder, name);
                        break;
                    case ProtocolOutputFormat.Pdf:
                        var pdfTemplate = _protocolSettings.DefaultPdfTemplate;
                        protocol = await _GeneratePdfProtocol(data, pdfTemplate, targetFolder, name);
                        break;
                    case ProtocolOutputFormat.Html:
                        var htmlTemplate = _protocolSettings.DefaultHtmlTemplate;
                        protocol = await _GenerateHmlProtocol(data, htmlTemplate, targetFolder, name);
                        break;
                }
            }

            return protocol;
        }

        /// <summary>
        /// Generates a protocol from a template stored as an attachment, and the template's media
        /// type decides the path. A Document template gives PDF or Docx output; any other requested
        /// format leaves the result null. An Html template always produces HTML, whatever format
        /// was requested. A template of any other media type also returns null.
        /// </summary>
        public async Task<IFile> GenerateProtocolAsync(IMyTask myTask, IAttachment protocolTemplate, IFolder targetFolder, ProtocolOutputFormat protocolOutputFormat, string name, WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentUsageType usageType, bool isSummaryProtocol, bool isIncludeFinished = false, bool isIncludeUnfinished = false)
        {
            var data = await _protocolDataService.GetReportData(myTask, usageType, isSummaryProtocol, isIncludeFinished, isIncludeUnfinished);
            IFile protocol = null;
            using (_logger.LogTimedAnalytic("ProtocolGeneration", "Generation of protocol", new Dictionary<string, string>
            {
                { "ProtocolName", name },
                { "Template", protocolTemplate.Name },
                { "MyTaskId", myTask.Id },
                { "UsageType", usageType.ToString() },
                { "OutputFormat", protocolOutputFormat.ToString() }
            }))
            {
                // The branch is chosen by the template's type first, then by the output format, so
                // HTML output is only reachable from an Html template.
                switch (protocolTemplate.MediaType)
                {
                    case MediaTypeEnum.Document:
                        var doc = await _protocolTemplateService.GetDocTemplate(protocolTemplate);
                        switch (protocolOutputFormat)
                        {
                            case ProtocolOutputFormat.Pdf:
                                protocol = await _GeneratePdfProtocol(data, doc, targetFolder, name);
                                break;
                            case ProtocolOutputFormat.Docx:
                                protocol = await _GenerateDocProtocol(data, doc, targetFolder, name);
                                break;
                        }
                        break;
                    case MediaTypeEnum.Html:
                        var html = await _protocolTemplateService.GetHtmlTemplate(protocolTemplate);
                        protocol = await _GenerateHmlProtocol(data, html, targetFolder, name);
                        break;
                }
            }

            return protocol;
        }

        /// <summary>
        /// Same flow as the attachment overload, but the template comes from an IMediaInfo, and its
        /// Name is what gets logged.
        /// </summary>
        public async Task<IFile> GenerateProtocolAsync(IMyTask myTask, IMediaInfo templateMedia, IFolder targetFolder, ProtocolOutputFormat protocolOutputFormat, string name, WELDAVIK.DataModel.Enums.Confirmation.IndmAttachmentUsageType usageType, bool isSummaryProtocol, bool isIncludeFinished = false, bool isIncludeUnfinished = false)
        {
            var data = await _protocolDataService.GetReportData(myTask, usageType, isSummaryProtocol, isIncludeFinished, isIncludeUnfinished);
            IFile protocol = null;
            using (_logger.LogTimedAnalytic("ProtocolGeneration", "Generation of protocol", new Dictionary<string, string>
            {
                { "ProtocolName", name },
                { "Template", templateMedia.Name },
                { "MyTaskId", myTask.Id },
                { "UsageType", usageType.ToString() },
                { "OutputFormat", protocolOutputFormat.ToString() }
            }))
            {
                switch (templateMedia.MediaType)
                {
                    case MediaTypeEnum.Document:
                        var doc = await _protocolTemplateService.GetDocTemplate(templateMedia);
                        switch (protocolOutputFormat)
                        {
                            case ProtocolOutputFormat.Pdf:
                                protocol = await _GeneratePdfProtocol(data, doc, targetFolder, name);
                                break;
                            case ProtocolOutputFormat.Docx:
                                protocol = await _GenerateDocProtocol(data, doc, targetFolder, name);
                                break;
                        }
                        break;
                    case MediaTypeEnum.Html:
                        var html = await _protocolTemplateService.GetHtmlTemplate(templateMedia);
                        protocol = await _GenerateHmlProtocol(data, html, targetFolder, name);
                        break;
                }
            }

            return protocol;
        }

        /// <summary>
        /// Runs a mail merge of one report record into the Word template and saves the result as
        /// .docx in the target folder. The data table is named "MyTaskReport", so merge groups in
        /// the template must use that name. ExecuteNestedGroup also fills nested regions from the
        /// report's collections.
        /// </summary>
        private async Task<IFile> _GenerateDocProtocol(MyTaskReport data, WordDocument docTemplate, IFolder targetFolder, string protocolName)
        {
            var dataTable = new MailMergeDataTable("MyTaskReport", new List<MyTaskReport> { data });

            // The handlers must be attached before ExecuteNestedGroup, because they are raised
            // while each field is merged.
            docTemplate.MailMerge.MergeImageField += MergeField_ProductImage;
            docTemplate.MailMerge.MergeField += _HandleMergeFieldEvent;
            docTemplate.MailMerge.ExecuteNestedGroup(dataTable);
            var protocolFileName = _CreateProtocolFileName(ProtocolOutputFormat.Docx, protocolName);
            var file = await docTemplate.SaveAs(targetFolder, protocolFileName);
            // The template is closed only after SaveAs has completed, because the saved file is
            // written from this same document object.
            docTemplate.Close();
            return file;
        }

        /// <summary>
        /// Identical to _GenerateDocProtocol except for the final step: the merged document is
        /// rendered to PDF through SaveAsPdf and given a .pdf name.
        /// </summary>
        private async Task<IFile> _GeneratePdfProtocol(MyTaskReport data, WordDocument docTemplate, IFolder targetFolder, string protocolName)
        {
            var dataTable = new MailMergeDataTable("MyTaskReport", new List<MyTaskReport> { data });
            docTemplate.MailMerge.MergeImageField += MergeField_ProductImage;
            docTemplate.MailMerge.MergeField += _HandleMergeFieldEvent;
            docTemplate.MailMerge.ExecuteNestedGroup(dataTable);
            var protocolFileName = _CreateProtocolFileName(ProtocolOutputFormat.Pdf, protocolName);
            var file = await docTemplate.SaveAsPdf(targetFolder, protocolFileName);
            docTemplate.Close();
            return file;
        }

        /// <summary>
        /// Replaces each DownloadLink merge field with a clickable web hyperlink whose address and
        /// display text come from the field value. Other fields are left to the normal merge.
        /// </summary>
        private void _HandleMergeFieldEvent(object sender, MergeFieldEventArgs args)
        {
            if (args.FieldName == "DownloadLink")
            {
                var paragraph = ((IParagraphItem)args.CurrentMergeField).OwnerParagraph;
                // The field's position is taken first, so the hyperlink parts can be inserted
                // exactly where the field stood before the field itself is removed.
                var index = paragraph.ChildEntities.IndexOf(args.CurrentMergeField);
                InsertHyperLinkField(paragraph, args.FieldValue.ToString(), index);
                // The field is removed by reference, so it does not matter that inserting the
                // hyperlink parts before it moved it to a later index.
                paragraph.ChildEntities.Remove(args.CurrentMergeField);
            }
        }

        /// <summary>
        /// Builds the hyperlink in a temporary paragraph of the same document, then moves its child
        /// entities into the target paragraph, in order, starting at index. The loop ends only
        /// because each Insert takes the entity out of the temporary paragraph, so its Count falls
        /// to zero; index is incremented so the parts keep their original order.
        /// </summary>
        private static void InsertHyperLinkField(WParagraph paragraph, string fieldValue, int index)
        {
            var paragaph = new WParagraph(paragraph.Document);
            paragaph.AppendHyperlink(fieldValue, "DownloadLink", HyperlinkType.WebLink);
            while (paragaph.ChildEntities.Count > 0)
                paragraph.ChildEntities.Insert(index++, paragaph.ChildEntities[0]);
        }

        /// <summary>
        /// Fills Thumbnail image fields from a Base64 string and scales the picture to fit the
        /// configured attachment size while keeping its aspect ratio. An empty or null string
        /// leaves the field without an image stream.
        /// </summary>
        private void MergeField_ProductImage(object sender, MergeImageFieldEventArgs args)
        {
            if (args.FieldName == "Thumbnail")
            {
                string imageBase64String = args.FieldValue.ToString();
                if (imageBase64String.IsNullOrEmpty())
                    return;

                byte[] imageByteData = Convert.FromBase64String(imageBase64String);
                args.ImageStream = new System.IO.MemoryStream(imageByteData);

                // args.Picture already reflects the image loaded from the stream, so its Width and
                // Height are the source dimensions used for scaling.
                WPicture image = args.Picture;

                float newImageWidth = _protocolSettings.AttachmentImageWidth;
                float newImageHeight = _protocolSettings.AttachmentImageHeight;

                // Example with a setting of 200×150. A 400×300 landscape image gives ratio 200/400
                // = 0.5, so the height becomes (int)(300×0.5) = 150, giving 200×150.
                if (image.Width > image.Height)
                {
                    float ratio = newImageWidth / image.Width;
                    newImageHeight = (int)(image.Height * ratio);
                }
                else if (image.Height > image.Width)
                {
                    float ratio = newImageHeight / image.Height;
                    newImageWidth = (int)(image.Width * ratio);
                }
                else
                {
                    // A square image takes the smaller of the two configured sides for both sides,
                    // so a 200×150 setting gives 150×150.
                    if (newImageHeight > newImageWidth)
                        newImageHeight = newImageWidth;
                    if (newImageWidth > newImageHeight)
                        newImageWidth = newImageHeight;
                }

                image.Height = newImageHeight;
                image.Width = newImageWidth;
            }
        }

        /// <summary>
        /// Renders the report into HTML with Fluid and writes it to the target folder. If the
        /// template is null, fails to parse, or renders to an empty string, no file is written and
        /// null is returned.
        /// </summary>
        private async Task<IFile> _GenerateHmlProtocol(MyTaskReport data, string htmlTemplate, IFolder targetFolder, string protocolName)
        {
            string renderedTemplate = null;
            var fluidParser = new FluidParser();
            if (htmlTemplate != null && fluidParser.TryParse(htmlTemplate, out var fluidTemplate))
            {
                // The localizer's culture controls how Fluid formats numbers and dates in the
                // output.
                var options = new TemplateOptions { CultureInfo = _localizer.CurrentCulture };
                // Fluid only exposes members of registered types, so every type reachable from the
                // report must be listed here. A nested type left out renders as empty in the
                // template.
                options.MemberAccessStrategy.Register(data.GetType());
                options.MemberAccessStrategy.Register<ContactDetail>();
                options.MemberAccessStrategy.Register<SystemDetail>();
                options.MemberAccessStrategy.Register<WorkingTimeDetail>();
                options.MemberAccessStrategy.Register<WorkingTimeDetailGroupedByDate>();
                options.MemberAccessStrategy.Register<WorkingTimeDetailGroupedByDateAndSorted>();
                options.MemberAccessStrategy.Register<AttachmentPhotoDetail>();
                options.MemberAccessStrategy.Register<AttachmentDetail>();
                options.MemberAccessStrategy.Register<MaterialDetail>();
                options.MemberAccessStrategy.Register<ExpenseDetail>();
                options.MemberAccessStrategy.Register<TotalExpenseDetail>();
                options.MemberAccessStrategy.Register<CheckListItemDetail>();

                var context = new TemplateContext(options);
                // Templates reach the data through the root name "MyTaskReport", the same name the
                // Word mail merge uses.
                context.SetValue("MyTaskReport", data);
                renderedTemplate = await fluidTemplate.RenderAsync(context);
            }

            if (!renderedTemplate.IsNullOrEmpty())
            {
                var htmlProtocolFileName = _CreateProtocolFileName(ProtocolOutputFormat.Html, protocolName);
                return await renderedTemplate.SaveToFile(htmlProtocolFileName, targetFolder);
            }

            return null;
        }

        /// <summary>
        /// Adds a signature to a stored protocol. The absolute path is built by joining the local
        /// storage root with the attachment's relative LocalStoragePath, and the media type picks
        /// the writer. The boolean result comes from the chosen writer. Any media type other than
        /// Pdf, Document or Html throws InvalidOperationException.
        /// </summary>
        public async Task<bool> WriteSignature(IAttachment protocol, ISignature signature, System.IO.Stream signatureImageStream)
        {
            var scopeDirectory = await _scopeService.CurrentEnvironment.GetLocalStorageRootFolderAsync();

            var protocolPath = System.IO.Path.Combine(scopeDirectory.Path, protocol.LocalStoragePath);

            switch (protocol.MediaType)
            {
                case MediaTypeEnum.Pdf:
                    return await _WriteSignatureToPdf(protocolPath, signature, signatureImageStream);
                case MediaTypeEnum.Document:
                    return await _WriteSignatureToDocx(protocolPath, signature, signatureImageStream);
                case MediaTypeEnum.Html:
                    return await _WriteSignatureToHtml(protocolPath, signature, signatureImageStream);
                default:
                    throw new InvalidOperationException($"Write siganture: Unsupported file format {protocol.MediaType.ToString()}");
            }
        }

        /// <summary>
        /// Writes a signature into a PDF by drawing the image and text at the positions of the
        /// role's form fields on the last page, then removing those fields. Because the fields are
        /// removed, a later signing for the same role finds nothing to fill. It returns false when
        /// the document has no form fields or the last page has no graphics. Otherwise it saves and
        /// returns true, even if no field matched the role.
        /// </summary>
        private async Task<bool> _WriteSignatureToPdf(string protocolPath, ISignature signature, System.IO.Stream signatureImageStream)
        {
            var protocol = new FileFromPath(protocolPath);
            // The document is loaded from a copy in memory, so the file is closed before it is
            // saved over below.
            var pdfStream = new System.IO.MemoryStream();
            using (var fileStream = await protocol.OpenAsync(FileAccess.Read))
            {
                await fileStream.CopyToAsync(pdfStream);
            }
            // The position is reset to the start so the PDF parser reads the copied bytes from
            // their beginning.
            pdfStream.Position = 0;
            var doc = new Syncfusion.Pdf.Parsing.PdfLoadedDocument(pdfStream);
            var form = doc.Form;
            if (form is null || form.Fields is null || form.Fields.Count == 0)
            {
                doc.Close(true);
                return false;
            }

            // Get the last page of the document to be signed.
            if (!(doc.Pages[doc.Pages.Count - 1] is PdfLoadedPage page) || !(page.Graphics is PdfGraphics graphics))
            {
                doc.Close(true);
                return false;
            }

            // The bitmap is created once and drawn at the fixed size from the settings, so the
            // image field's own size does not affect the drawn signature.
            var signaturePdfBitmap = new PdfBitmap(signatureImageStream);
            var signaturePdfImageSize = new SizeF(_protocolSettings.PdfSignatureWidth, _protocolSettings.PdfSignatureHeight);
            // Supplies the name, date, time, date-time and role strings drawn below, plus the
            // image as Base64.
            var signatureData = _protocolDataService.GetSignatureReportData(signature, signatureImageStream);

            // Only the User and Customer roles are handled. Any other role reaches the save step
            // without drawing anything, and the method still returns true.
            if (signature.SignerRole == SingerRoleType.User)
            {
                if (form.Fields.TryGetField("SignUserImage", out var field))
                {
                    // Each matched field must be a text box field, because any other field type
                    // makes this cast throw InvalidCastException.
                    var signUserImageField = (PdfLoadedTextBoxField)field;
                    graphics.DrawImage(signaturePdfBitmap, signUserImageField.Location, signaturePdfImageSize);
                    form.Fields.Remove(signUserImageField);
                }

                if (form.Fields.TryGetField("SignUserName", out field))
                {
                    var signUserNameField = (PdfLoadedTextBoxField)field;
                    // The text is drawn in standard Helvetica, using the field's font size and
                    // style but not its font family.
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signUserNameField.Font.Size, signUserNameField.Font.Style);
                    graphics.DrawString(signatureData.Name, font, PdfBrushes.Black, signUserNameField.Location);
                    form.Fields.Remove(signUserNameField);
                }

                if (form.Fields.TryGetField("SignUserDate", out field))
                {
                    var signUserDateField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signUserDateField.Font.Size, signUserDateField.Font.Style);
                    graphics.DrawString(signatureData.Date, font, PdfBrushes.Black, signUserDateField.Location);
                    form.Fields.Remove(signUserDateField);
                }

                if (form.Fields.TryGetField("SignUserTime", out field))
                {
                    var signUserTimeField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signUserTimeField.Font.Size, signUserTimeField.Font.Style);
                    graphics.DrawString(signatureData.Time, font, PdfBrushes.Black, signUserTimeField.Location);
                    form.Fields.Remove(signUserTimeField);
                }

                if (form.Fields.TryGetField("SignUserDateTime", out field))
                {
                    var signUserDateTimeField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signUserDateTimeField.Font.Size, signUserDateTimeField.Font.Style);
                    graphics.DrawString(signatureData.DateTime, font, PdfBrushes.Black, signUserDateTimeField.Location);
                    form.Fields.Remove(signUserDateTimeField);
                }
                if (form.Fields.TryGetField("SignUserRole", out field))
                {
                    var signUserRoleField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signUserRoleField.Font.Size, signUserRoleField.Font.Style);
                    graphics.DrawString(signatureData.Role, font, PdfBrushes.Black, signUserRoleField.Location);
                    form.Fields.Remove(signUserRoleField);
                }
            }
            else if (signature.SignerRole == SingerRoleType.Customer)
            {
                if (form.Fields.TryGetField("SignCustImage", out var field))
                {
                    var signCustomerImageField = (PdfLoadedTextBoxField)field;
                    graphics.DrawImage(signaturePdfBitmap, signCustomerImageField.Location, signaturePdfImageSize);
                    form.Fields.Remove(signCustomerImageField);
                }

                if (form.Fields.TryGetField("SignCustName", out field))
                {
                    var signCustomerNameField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signCustomerNameField.Font.Size, signCustomerNameField.Font.Style);
                    graphics.DrawString(signatureData.Name, font, PdfBrushes.Black, signCustomerNameField.Location);
                    form.Fields.Remove(signCustomerNameField);
                }

                if (form.Fields.TryGetField("SignCustDate", out field))
                {
                    var signCustomerDateField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signCustomerDateField.Font.Size, signCustomerDateField.Font.Style);
                    graphics.DrawString(signatureData.Date, font, PdfBrushes.Black, signCustomerDateField.Location);
                    form.Fields.Remove(signCustomerDateField);
                }

                if (form.Fields.TryGetField("SignCustTime", out field))
                {
                    var signCustomerTimeField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signCustomerTimeField.Font.Size, signCustomerTimeField.Font.Style);
                    graphics.DrawString(signatureData.Time, font, PdfBrushes.Black, signCustomerTimeField.Location);
                    form.Fields.Remove(signCustomerTimeField);
                }

                if (form.Fields.TryGetField("SignCustDateTime", out field))
                {
                    var signCustomerDateTimeField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signCustomerDateTimeField.Font.Size, signCustomerDateTimeField.Font.Style);
                    graphics.DrawString(signatureData.DateTime, font, PdfBrushes.Black, signCustomerDateTimeField.Location);
                    form.Fields.Remove(signCustomerDateTimeField);
                }

                if (form.Fields.TryGetField("SignCustRole", out field))
                {
                    var signCustomerRoleField = (PdfLoadedTextBoxField)field;
                    var font = new PdfStandardFont(PdfFontFamily.Helvetica, signCustomerRoleField.Font.Size, signCustomerRoleField.Font.Style);
                    graphics.DrawString(signatureData.Role, font, PdfBrushes.Black, signCustomerRoleField.Location);
                    form.Fields.Remove(signCustomerRoleField);
                }
            }

            // The result is written over the same file path, which works because the document was
            // loaded from the in-memory copy.
            await doc.SaveTo(protocol);
            doc.Close(true);
            return true;
        }

        /// <summary>
        /// Fills the signer's picture and text form fields (SignUser* for the technician, SignCust*
        /// for the customer); the file is rewritten only when something was filled.
        /// </summary>
        private async Task<bool> _WriteSignatureToDocx(string protocolPath, ISignature signature, System.IO.Stream signatureImageStream)
        {
            // The whole document is read into memory and the file stream is closed by the using
            // block, so saving over the same file afterwards is possible.
            var protocol = new FileFromPath(protocolPath);
            var signatureData = _protocolDataService.GetSignatureReportData(signature, signatureImageStream);
            // Any role other than Customer uses the SignUser prefix for text fields. Pictures,
            // however, are matched only for the User and Customer roles.
            var prefix = signature.SignerRole == SingerRoleType.Customer ? "SignCust" : "SignUser";
            WordDocument doc;
            using (var fileStream = await protocol.OpenAsync(FileAccess.Read))
            {
                doc = new WordDocument(fileStream, FormatType.Docx);
            }

            _isChanged = false;
            // Every picture in the document is checked; only those whose alternative text matches
            // the signer role are replaced.
            foreach (WPicture picture in doc.FindAllItemsByProperty(EntityType.Picture, null, null))
                _WriteSignatureToPicture(signature, picture, signatureData);

            foreach (WTextFormField textField in doc.FindAllItemsByProperty(EntityType.TextFormField, null, null))
            {
                // Names are compared exactly, so a field already renamed by an earlier signing no
                // longer matches and is skipped.
                if (textField.Name == prefix + "Name")
                    WriteSignatureFieldText(textField, signatureData.Name);
                else if (textField.Name == prefix + "Date")
                    WriteSignatureFieldText(textField, signatureData.Date);
                else if (textField.Name == prefix + "Time")
                    WriteSignatureFieldText(textField, signatureData.Time);
                else if (textField.Name == prefix + "DateTime")
                    WriteSignatureFieldText(textField, signatureData.DateTime);
                else if (textField.Name == prefix + "Role")
                    WriteSignatureFieldText(textField, signatureData.Role);
            }

            // If nothing matched, the file is not rewritten and false is returned.
            if (_isChanged)
                await doc.SaveTo(protocol, FormatType.Docx);
            return _isChanged;
        }

        /// <summary>
        /// Writes the text with a trailing space and marks the document as changed. A GUID is then
        /// appended to the field name so the exact-name match in _WriteSignatureToDocx cannot fill
        /// this field again.
        /// </summary>
        private void WriteSignatureFieldText(WTextFormField textField, string text)
        {
            textField.Text = text + " ";
            _isChanged = true;
            textField.Name = textField.Name + Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Replaces the picture used as the role's signature placeholder with the signature image.
        /// The alternative text then gets a GUID suffix, so the same placeholder is not matched
        /// again.
        /// </summary>
        private void _WriteSignatureToPicture(ISignature signature, WPicture picture, SignatureReport signatureData)
        {
            if ((signature.SignerRole == SingerRoleType.User && picture.AlternativeText == "SignUserImage")
                || (signature.SignerRole == SingerRoleType.Customer && picture.AlternativeText == "SignCustImage"))
            {
                // Dirty way to replace image (maintain the size), but original sizes (width and height) were lost when using picture.LoadImage(<bytestream>).
                var imageData = Convert.FromBase64String(signatureData.SignatureImageBase64);
                // The size is saved before LoadImage and restored after it, so the new image fills
                // the placeholder's box.
                var imageWidth = picture.Width;
                var imageHeight = picture.Height;
                picture.LoadImage(imageData);
                picture.Width = imageWidth;
                picture.Height = imageHeight;
                picture.AlternativeText = picture.AlternativeText + Guid.NewGuid().ToString();
                _isChanged = true;
            }
        }

        /// <summary>
        /// Renders the signature through the default HTML signature template and inserts it into
        /// the stored HTML protocol. If the template is null or fails to parse, the rendered part
        /// stays empty, yet a file with a marker is still rewritten unchanged and true is returned.
        /// </summary>
        private async Task<bool> _WriteSignatureToHtml(string protocolPath, ISignature signature, System.IO.Stream signatureImageStream)
        {
            var signatureData = _protocolDataService.GetSignatureReportData(signature, signatureImageStream);
            var htmlSignatureTemplate = _protocolSettings.DefaultHtmlSignatureTemplate;
            var renderedSignatureReport = string.Empty;
            var fluidParser = new FluidParser();
            if (htmlSignatureTemplate != null && fluidParser.TryParse(htmlSignatureTemplate, out var fluidTemplate))
            {
                var options = new TemplateOptions { CultureInfo = _localizer.CurrentCulture };
                // Only the signature report's own type is registered, so only its members are
                // visible to the template under the name "SignatureReport".
                options.MemberAccessStrategy.Register(signatureData.GetType());
                var context = new TemplateContext(options);
                context.SetValue("SignatureReport", signatureData);
                renderedSignatureReport = await fluidTemplate.RenderAsync(context);
            }

            var htmlProtocolContent = await _GetHtmlProtocolContent(protocolPath);
            // A protocol without the marker for the signer role, or without a closing div after it,
            // is left untouched and reported as unsigned, so callers can tell nothing was stamped.
            var indxFrom = htmlProtocolContent.LastIndexOf("signaturefse");
            if (signature.SignerRole == SingerRoleType.Customer)
                indxFrom = htmlProtocolContent.LastIndexOf("signaturecustomer");
            if (indxFrom < 0)
                return false;

            // Example: in "<div id=\"signaturefse\"></div>" the marker is at 9, and "</div>" is
            // found 14 characters after it, giving 23. The signature is inserted just before that
            // closing tag, inside the block.
            var tempIndex = htmlProtocolContent.Substring(indxFrom).IndexOf("</div>");
            if (tempIndex < 0)
                return false;
            int indexSkipRange = indxFrom + tempIndex;

            // The file is rebuilt as the text before the closing tag, then the rendered signature,
            // then the rest, and written back over the same path.
            await (htmlProtocolContent.Substring(0, indexSkipRange) + renderedSignatureReport + htmlProtocolContent.Substring(indexSkipRange)).SaveToFile(protocolPath);
            return true;
        }

        /// <summary>
        /// Reads the whole protocol file as text. A null or empty path gives null instead of a
        /// read.
        /// </summary>
        private async Task<string> _GetHtmlProtocolContent(string protocolPath)
        {
            if (protocolPath.IsNullOrEmpty())
                return null;

            var protocol = new FileFromPath(protocolPath);
            if (protocol is null)
                return null;

            using (var stream = new System.IO.StreamReader(await protocol.OpenAsync(FileAccess.Read)))
            {
                return stream.ReadToEnd();
            }
        }

        /// <summary>
        /// Appends the extension for the format to the wanted name. A null or empty name becomes
        /// "CALLARELProtocol", so an empty PDF name gives "CALLARELProtocol" plus the PDF
        /// extension. Any other enum value throws UnexpectedEnumValueException.
        /// </summary>
        private string _CreateProtocolFileName(ProtocolOutputFormat protocolOutputFormat, string wantedName)
        {
            var protocolFileName = wantedName.IsNullOrEmpty() ? "CALLARELProtocol" : wantedName;

            switch (protocolOutputFormat)
            {
                case ProtocolOutputFormat.Docx:
                    protocolFileName += AppConstants.FileExtensionDocx;
                    break;

                case ProtocolOutputFormat.Pdf:
                    protocolFileName += AppConstants.FileExtensionPdf;
                    break;

                case ProtocolOutputFormat.Html:
                    protocolFileName += AppConstants.FileExtensionHtml;
                    break;
                default:
                    throw new UnexpectedEnumValueException<ProtocolOutputFormat>(protocolOutputFormat);
            }
            return protocolFileName;
        }
        /// <summary>
        /// Combines the protocols listed in the parameters into one file of the requested output
        /// format. A format outside the three cases returns null.
        /// </summary>
        public async Task<IFile> MergeProtocols(ProtocolMergeParams mergeParams, IFolder targetFolder)
        {
            switch (mergeParams.OutputFormat)
            {
                case ProtocolOutputFormat.Docx:
                    return await _MergeDocProtocols(mergeParams, targetFolder);
                case ProtocolOutputFormat.Pdf:
                    return await _MergePdfProtocols(mergeParams, targetFolder);
                case ProtocolOutputFormat.Html:
                    return await _MergeHtmlProtocols(mergeParams, targetFolder);
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Appends every page of each stored PDF protocol, in the order of the list, to a new
        /// document. An optional signature template is then appended the same way. The output is
        /// created with GenerateUniqueName, so an existing file with the same name is never
        /// replaced.
        /// </summary>
        private async Task<IFile> _MergePdfProtocols(ProtocolMergeParams mergeParams, IFolder targetFolder)
        {
            var resultDocument = new PdfDocument();
            foreach (var item in mergeParams.Protocols)
            {
                // Each protocol path is resolved under the local storage root, the same way
                // WriteSignature resolves its path.
                var protocol = new FileFromPath(System.IO.Path.Combine((await _scopeService.CurrentEnvironment.GetLocalStorageRootFolderAsync()).Path, item.LocalStoragePath));
                var fileStream = await protocol.OpenAsync(FileAccess.Read);

                var protoDocument = new PdfLoadedDocument(fileStream);
                // ImportPageRange takes inclusive start and end indices, so 0 to Count − 1 copies
                // every page.
                var lastPageIndex = protoDocument.Pages.Count - 1;
                resultDocument.ImportPageRange(protoDocument, 0, lastPageIndex);
            }
            // Final Signature Template
            WordDocument signatureTemplate = null;
            // The signature template comes from the first available source: the default setting if
            // IsUseDefault is set, otherwise Template, otherwise PickedTemplate. If none applies,
            // no signature page is added.
            if (mergeParams.IsUseDefault)
            {
                signatureTemplate = _protocolSettings.DefaultPdfSignatureTemplate;
            }
            else if (mergeParams.Template != null)
            {
                signatureTemplate = await _protocolTemplateService.GetDocTemplate(mergeParams.Template);
            }
            else if (mergeParams.PickedTemplate != null)
            {
                signatureTemplate = await _protocolTemplateService.GetDocTemplate(mergeParams.PickedTemplate);
            }
            if (signatureTemplate is not null)
            {
                // The Word template is first saved as a PDF in the temp folder so its pages can be
                // imported like the protocols. ReplaceExisting means each merge overwrites the
                // same temporary file.
                var folder = await _protocolSettings.GetTempFolder();
                string tempSignatureTemplateFileName = "temp_signature_template.pdf";
                await signatureTemplate.SaveAsPdf(folder, tempSignatureTemplateFileName, CreationCollisionOption.ReplaceExisting);
                var tempSignatureTemplate = new PdfLoadedDocument(await (new FileFromPath(System.IO.Path.Combine(folder.Path, tempSignatureTemplateFileName)).OpenAsync(FileAccess.Read)));
                var lastPageIndex = tempSignatureTemplate.Pages.Count - 1;
                resultDocument.ImportPageRange(tempSignatureTemplate, 0, lastPageIndex);
            }

            var outputFileName = _CreateProtocolFileName(ProtocolOutputFormat.Pdf, mergeParams.LocalStorageName);
            var output = await targetFolder.CreateFileAsync(outputFileName, CreationCollisionOption.GenerateUniqueName);
            await resultDocument.SaveTo(output);
            return output;
        }

        /// <summary>
        /// Sets a bottom template on the document so every page gets a 50-unit footer reading "Page
        /// {0} of {1}", drawn in 7-point Helvetica at (470, 40) inside the footer. The footer width
        /// comes from page 0, so the document must already have a page.
        /// </summary>
        private static void AddPageNumbers(PdfDocument resultDocument)
        {
            PdfPageTemplateElement footer = new PdfPageTemplateElement(new RectangleF(0, 0, resultDocument.Pages[0].GetClientSize().Width, 50));
            PdfBrush solidBrush = new PdfSolidBrush(Color.Black);
            PdfStandardFont font = new PdfStandardFont(PdfFontFamily.Helvetica, 7);
            PdfPageNumberField pageNumber = new PdfPageNumberField(font, solidBrush);
            PdfPageCountField count = new PdfPageCountField(font, solidBrush);
            PdfCompositeField compositeField = new PdfCompositeField(font, solidBrush, "Page {0} of {1}", pageNumber, count)
            {
                Bounds = footer.Bounds
            };
            compositeField.Draw(footer.Graphics, new PointF(470, 40));
            resultDocument.Template.Bottom = footer;
        }

        /// <summary>
        /// Appends the content of each stored Word protocol to a new Word document in order of
        /// attachment Name, not list order as in the PDF merge. An optional signature template
        /// follows, chosen with the same priority as for PDF. The output uses GenerateUniqueName so
        /// existing files are not replaced.
        /// </summary>
        private async Task<IFile> _MergeDocProtocols(ProtocolMergeParams mergeParams, IFolder targetFolder)
        {
            var thumbnailImageAttachments = mergeParams.Protocols.OrderBy(x => x.Name).ToList();
            var resultDocument = new WordDocument();
            foreach (var item in thumbnailImageAttachments.OrderBy(x => x.Name).ToList())
            {
                var protocol = new FileFromPath(System.IO.Path.Combine((await _scopeService.CurrentEnvironment.GetLocalStorageRootFolderAsync()).Path, item.LocalStoragePath));
                var fileStream = await protocol.OpenAsync(FileAccess.Read);

                // FormatType.Automatic lets the library detect each file's Word format, so stored
                // protocols need not all be .docx.
                var protoDocument = new WordDocument(fileStream, FormatType.Automatic);

                // UseDestinationStyles makes imported content take the result document's styles
                // wherever style names clash.
                resultDocument.ImportContent(protoDocument, ImportOptions.UseDestinationStyles);
            }
            // Final Signature Template
            WordDocument signatureTemplate = null;
            if (mergeParams.IsUseDefault)
            {
                signatureTemplate = _protocolSettings.DefaultDocSignatureTemplate;
            }
            else if (mergeParams.Template != null)
            {
                signatureTemplate = await _protocolTemplateService.GetDocTemplate(mergeParams.Template);
            }
            else if (mergeParams.PickedTemplate != null)
            {
                signatureTemplate = await _protocolTemplateService.GetDocTemplate(mergeParams.PickedTemplate);
            }
            if (signatureTemplate is not null)
                resultDocument.ImportContent(signatureTemplate, ImportOptions.UseDestinationStyles);

            var outputFileName = _CreateProtocolFileName(ProtocolOutputFormat.Docx, mergeParams.LocalStorageName);
            var outputFile = await targetFolder.CreateFileAsync(outputFileName, CreationCollisionOption.GenerateUniqueName);
            await resultDocument.SaveTo(outputFile, FormatType.Docx);
            return outputFile;
        }
        private async Task<IFile> _MergeHtmlProtocols(ProtocolMergeParams mergeParams, IFolder targetFolder)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts a stored Word protocol to PDF in the target folder. PDF sources, HTML sources
        /// and any other media type throw instead of converting.
        /// </summary>
        public async Task<IFile> ConvertToPdf(IAttachment protocol, IFolder targetFolder)
        {
            var scopeDirectory = await _scopeService.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            var protocolPath = System.IO.Path.Combine(scopeDirectory.Path, protocol.LocalStoragePath);

            switch (protocol.MediaType)
            {
                case MediaTypeEnum.Pdf:
                    throw new InvalidOperationException("Invalid conversion from PDF to PDF");
                case MediaTypeEnum.Document:
                    return await _ConvertWordToPdf(targetFolder, protocolPath);
                case MediaTypeEnum.Html:
                    throw new NotSupportedException("Covert from HTML to PDF is currently not supported.");
                default:
                    throw new InvalidOperationException($"Unsupported file format {protocol.MediaType.ToString()}");
            }
        }

        /// <summary>
        /// Loads the Word file and saves it as a PDF named after the source file without its
        /// extension. If the file does not exist, null is returned without any conversion.
        /// </summary>
        private async Task<IFile> _ConvertWordToPdf(IFolder targetFolder, string protocolPath)
        {
            Ensure.NotNullOrEmpty(protocolPath);
            Ensure.NotNull(targetFolder);
            var protocol = new FileFromPath(protocolPath);

            if (protocol is null || !protocol.Exists)
                return null;

            var fileStream = await protocol.OpenAsync(FileAccess.Read);
            using (var doc = new WordDocument(fileStream, FormatType.Automatic))
            {
                // The file stream is disposed as soon as the document has been loaded from it; the
                // document object is then used for the conversion.
                fileStream.Dispose();
                var protocolName = System.IO.Path.GetFileNameWithoutExtension(protocolPath);
                var protocolFileName = _CreateProtocolFileName(ProtocolOutputFormat.Pdf, protocolName);
                return await doc.SaveAsPdf(targetFolder, protocolFileName);
            }
        }
    }
}
