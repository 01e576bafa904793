/*
 * Declares protocol settings on top of IBaseSettings. They cover the output format, download link
 * lifetimes, signing and overwrite flags, and default templates with their file names. They also
 * cover image and signature sizes, conversion flags, and file name and date/time formatting. Word
 * and PDF templates are Syncfusion WordDocument objects, while HTML templates are plain strings.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using Syncfusion.DocIO.DLS;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using PCLExt.FileStorage;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IProtocolSettings : IBaseSettings
    {
        ProtocolOutputFormat ProtocolOutputFileFormat { get; set; }

        /// <summary>
        /// A read-only list of offered lifetimes in days. DownloadLinkLifeTimeDays is a double, so
        /// fractional values such as 0.5, meaning 12 hours, fit.
        /// </summary>
        List<double> PredefinedProtocolDownloadLinkLifeTimesInDays { get; }
        double DownloadLinkLifeTimeDays { get; set; }
        bool AutoSignUser { get; set; }
        bool AlwaysOverwrite { get; set; }
        bool CanDeleteProtocolOnFinishedTask { get; set; }
        string DefaultHtmlSignatureTemplate { get; }
        WordDocument DefaultDocSignatureTemplate { get; }
        WordDocument DefaultPdfSignatureTemplate { get; }
        string DefaultHtmlTemplate { get; }
        WordDocument DefaultDocTemplate { get; }
        WordDocument DefaultPdfTemplate { get; }
        Task<IFolder> GetTempFolder();
        string DefaultHtmlTemplateFileName { get; }
        string DefaultPdfTemplateFileName { get; }
        string DefaultDocTemplateFileName { get; }
        string DefaultHtmlSignatureTemplateFileName { get; }
        string DefaultPdfSignatureTemplateFileName { get; }
        string DefaultDocSignatureTemplateFileName { get; }

        float AttachmentImageHeight { get; set; }
        float AttachmentImageWidth { get; set; }
        float PdfSignatureHeight { get; set; }
        float PdfSignatureWidth { get; set; }

        MediaSize ThumbnailDefaultSize { get; }
        bool DeleteSourceAfterConversion { get; set; }
        bool AutoConvertToPdfWhenSigned { get; set; }

        string ProtocolFileNameFormatString { get; set; }
        /// <summary>
        /// Each of the three format kinds pairs a ProtocolDateTimeFormatType with a custom string
        /// and a format string. Only a getter is declared for the format string.
        /// </summary>
        ProtocolDateTimeFormatType ProtocolDateTimeFormat { get; set; }
        string CustomProtocolDateTimeFormatString { get; set; }
        string ProtocolDateTimeFormatString { get; }
        ProtocolDateTimeFormatType ProtocolDateFormat { get; set; }
        string CustomProtocolDateFormatString { get; set; }
        string ProtocolDateFormatString { get; }
        ProtocolDateTimeFormatType ProtocolTimeFormat { get; set; }
        string CustomProtocolTimeFormatString { get; set; }
        string ProtocolTimeFormatString { get; }
        string ProtocolFormattingLanguageCode { get; set; }
        /// <summary>
        /// A read-only CultureInfo that sits beside the settable language code above it.
        /// </summary>
        CultureInfo ProtocolFormattingLanguage { get; }
    }
}
