/*
 * Reads and writes protocol preferences as keyed values through the AppSettingsProvider inherited
 * from BaseSettings, and falls back to the static defaults below when a key has no stored value.
 * Template properties load embedded HTML text or DOCX resources from the current assembly, and the
 * DOCX ones build a new WordDocument on every read. The date, time and date-time pattern
 * properties combine a stored format type with the culture resolved from the stored language code,
 * so changing either setting changes the pattern returned. ResetAsync writes the provider's
 * default values back through each settable property and finishes synchronously.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Services.Settings;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using Prism.Events;
using Syncfusion.DocIO.DLS;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services
{
    /// <summary>
    /// Every stored property pairs a getter and setter on the same string key, and ResetAsync
    /// repeats that key, so a key renamed in one place must be renamed in all three or reset will
    /// write to a different entry.
    /// </summary>
    public class ProtocolSettings : BaseSettings, IProtocolSettings
    {
        /// <summary>
        /// Embedded resource names for the signature templates; the PDF one is also a .docx and is
        /// opened as Docx, just like the Word variant.
        /// </summary>
        private static string _defaultHtmlSignatureTemplateFile = "signature_html_template.html";
        private static string _defaultDocSignatureTemplateFile = "signature_doc_template.docx";
        private static string _defaultPdfSignatureTemplateFile = "signature_pdf_template.docx";

        /// <summary>
        /// These defaults serve as getter fallbacks when nothing is stored and as the fallback
        /// argument to GetSettingDefaultValue in ResetAsync.
        /// </summary>
        private static ProtocolOutputFormat _defaultProtocolOutputFormat = ProtocolOutputFormat.Pdf;
        private static double _defaultDownloadLinkLifeTimeDays = 30;
        private static float _defaultAttachmentImageHeight = 170;
        private static float _defaultAttachmentImageWidth = 170;
        private static float _defaultPdfSignatureWidth = 200;
        private static float _defaultPdfSignatureHeight = 70;

        /// <summary>
        /// Fallback list of choices for the download link lifetime; it is passed to
        /// GetSettingSelectValues under the same key that DownloadLinkLifeTimeDays uses.
        /// </summary>
        private static readonly System.Collections.Generic.List<double> _predefinedDownloadLinkLifeTimesInDays =
            new System.Collections.Generic.List<double> { 1, 7, 14, 30, 60, 90, 180, 365 };

        /// <summary>
        /// Default file name pattern with angle-bracket tokens; this class only stores and returns
        /// the text and does not expand the tokens.
        /// </summary>
        private static string _defaultProtocolFileNameFormatString = "<Date><Time>_<Reference>_<TaskName>_<UserName>";
        /// <summary>
        /// Custom pattern defaults; each is also the starting value in the matching pattern
        /// getter's switch, so it is returned for a format type that no case matches.
        /// </summary>
        private static string _defaultCustomProtocolDateTimeFormatString = "dd.MM.yyyy HH:mm";
        private static string _defaultCustomProtocolDateFormatString = "dd.MM.yyyy";
        private static string _defaultCustomProtocolTimeFormatString = "HH:mm";

        /// <summary>
        /// The event aggregator and provider go to BaseSettings, which supplies the
        /// AppSettingsProvider that every stored property here reads and writes.
        /// </summary>
        public ProtocolSettings(Lazy<IAppSettingsProvider> appSettingsProvider, IEventAggregator eventAggregator, Lazy<IApplicationSettings> applicationSettings) : base(eventAggregator, appSettingsProvider)
        {
            Ensure.NotNull(applicationSettings, null);
        }

        public ProtocolOutputFormat ProtocolOutputFileFormat
        {
            get
            {
                // The enum is stored and read back as ProtocolOutputFormat; Pdf is used when no
                // value has been saved.
                return AppSettingsProvider.GetSettingValue<ProtocolOutputFormat>(
                        "ProtocolOutputFileFormat", _defaultProtocolOutputFormat);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("ProtocolOutputFileFormat", value);
            }
        }

        public List<double> PredefinedProtocolDownloadLinkLifeTimesInDays
        {
            get
            {
                // Returns the selectable lifetimes, in days, for the DownloadLinkLifeTimeDays key;
                // the static list is used when the provider supplies none.
                return AppSettingsProvider.GetSettingSelectValues<double>("DownloadLinkLifeTimeDays", _predefinedDownloadLinkLifeTimesInDays);
            }
        }

        public bool AutoSignUser
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<bool>("AutoSignUser", false);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("AutoSignUser", value);
            }
        }

        public bool AlwaysOverwrite
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<bool>("AlwaysOverwrite", false);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("AlwaysOverwrite", value);
            }
        }

        public String DefaultHtmlSignatureTemplate
        {
            get
            {
                // The HTML signature template is returned as text, while the DOC and PDF signature
                // templates below are parsed into WordDocument objects.
                return ResourceLoader.GetEmbeddedResourceString(ResourceLoader.CurrentAssembly, _defaultHtmlSignatureTemplateFile);
            }
        }

        public WordDocument DefaultDocSignatureTemplate
        {
            get
            {
                // Each read parses the resource again into a new WordDocument, so changes made to
                // one returned document do not carry into the next read.
                return new WordDocument(ResourceLoader.GetEmbeddedResourceStream(ResourceLoader.CurrentAssembly, _defaultDocSignatureTemplateFile), Syncfusion.DocIO.FormatType.Docx);
            }
        }

        public WordDocument DefaultPdfSignatureTemplate
        {
            get
            {
                return new WordDocument(ResourceLoader.GetEmbeddedResourceStream(ResourceLoader.CurrentAssembly, _defaultPdfSignatureTemplateFile), Syncfusion.DocIO.FormatType.Docx);
            }
        }

        public String DefaultHtmlTemplate
        {
            get
            {
                // The resource name comes from DefaultHtmlTemplateFileName, so the name is defined
                // only in that property.
                return ResourceLoader.GetEmbeddedResourceString(ResourceLoader.CurrentAssembly, DefaultHtmlTemplateFileName);
            }
        }

        public WordDocument DefaultDocTemplate
        {
            get
            {
                return new WordDocument(ResourceLoader.GetEmbeddedResourceStream(ResourceLoader.CurrentAssembly, DefaultDocTemplateFileName), Syncfusion.DocIO.FormatType.Docx);
            }
        }

        public WordDocument DefaultPdfTemplate
        {
            get
            {
                return new WordDocument(ResourceLoader.GetEmbeddedResourceStream(ResourceLoader.CurrentAssembly, DefaultPdfTemplateFileName), Syncfusion.DocIO.FormatType.Docx);
            }
        }

        /// <summary>
        /// The protocol template names are fixed values, not stored settings, so ResetAsync leaves
        /// them alone and callers cannot override them here.
        /// </summary>
        public String DefaultHtmlTemplateFileName
        {
            get
            {
                return "protocol_html_template.html";
            }
        }

        public String DefaultPdfTemplateFileName
        {
            get
            {
                return "protocol_pdf_template.docx";
            }
        }

        public String DefaultDocTemplateFileName
        {
            get
            {
                return "protocol_doc_template.docx";
            }
        }

        public String DefaultHtmlSignatureTemplateFileName
        {
            get
            {
                return _defaultHtmlSignatureTemplateFile;
            }
        }

        public String DefaultPdfSignatureTemplateFileName
        {
            get
            {
                return _defaultPdfSignatureTemplateFile;
            }
        }

        public String DefaultDocSignatureTemplateFileName
        {
            get
            {
                return _defaultDocSignatureTemplateFile;
            }
        }

        /// <summary>
        /// Sizes are stored as given; nothing here checks for zero or negative values.
        /// </summary>
        public float AttachmentImageHeight
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<float>("AttachmentImageHeight", _defaultAttachmentImageHeight);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("AttachmentImageHeight", value);
            }
        }

        public float AttachmentImageWidth
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<float>("AttachmentImageWidth", _defaultAttachmentImageWidth);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("AttachmentImageWidth", value);
            }
        }

        public float PdfSignatureHeight
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<float>("PdfSignatureHeight", _defaultPdfSignatureHeight);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("PdfSignatureHeight", value);
            }
        }

        public float PdfSignatureWidth
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<float>("PdfSignatureWidth", _defaultPdfSignatureWidth);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("PdfSignatureWidth", value);
            }
        }

        /// <summary>
        /// Stored as a double number of days; the setter accepts any value, including ones not in
        /// the predefined list.
        /// </summary>
        public double DownloadLinkLifeTimeDays
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<double>("DownloadLinkLifeTimeDays", _defaultDownloadLinkLifeTimeDays);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("DownloadLinkLifeTimeDays", value);
            }
        }

        public MediaSize ThumbnailDefaultSize
        {
            get
            {
                // Computed on every read and never stored: 250×250 when running on iOS and 350×350
                // on other platforms.
                if (Device.RuntimePlatform == "iOS")
                    return new MediaSize(250, 250);
                else
                    return new MediaSize(350, 350);
            }
        }

        public bool DeleteSourceAfterConversion
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<bool>("DeleteSourceAfterConversion", false);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("DeleteSourceAfterConversion", value);
            }
        }

        public bool AutoConvertToPdfWhenSigned
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<bool>("AutoConvertToPdfWhenSigned", false);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("AutoConvertToPdfWhenSigned", value);
            }
        }

        public String ProtocolFileNameFormatString
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<String>("ProtocolFileNameFormatString", _defaultProtocolFileNameFormatString);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("ProtocolFileNameFormatString", value);
            }
        }

        /// <summary>
        /// Selects which pattern ProtocolDateTimeFormatString builds: Short, Long, or the stored
        /// custom string.
        /// </summary>
        public ProtocolDateTimeFormatType ProtocolDateTimeFormat
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<ProtocolDateTimeFormatType>("ProtocolDateTimeFormat", ProtocolDateTimeFormatType.Short);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("ProtocolDateTimeFormat", value);
            }
        }

        public String CustomProtocolDateTimeFormatString
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<String>("CustomProtocolDateTimeFormatString", _defaultCustomProtocolDateTimeFormatString);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CustomProtocolDateTimeFormatString", value);
            }
        }

        public String ProtocolDateTimeFormatString
        {
            get
            {
                // Example with en-US: Short gives "M/d/yyyy h:mm tt", Long gives the culture's
                // full pattern "dddd, MMMM d, yyyy h:mm:ss tt", and Custom returns the stored
                // string; the default here is returned only for a value outside the three cases.
                String protocolDateTimeFormat = _defaultCustomProtocolDateTimeFormatString;

                switch (ProtocolDateTimeFormat)
                {
                    case ProtocolDateTimeFormatType.Short:
                        // Short is built by joining the culture's short date and short time
                        // patterns with a space, because the culture has no single combined short
                        // pattern.
                        protocolDateTimeFormat = ProtocolFormattingLanguage.DateTimeFormat.ShortDatePattern + " " + ProtocolFormattingLanguage.DateTimeFormat.ShortTimePattern;
                        break;
                    case ProtocolDateTimeFormatType.Long:
                        protocolDateTimeFormat = ProtocolFormattingLanguage.DateTimeFormat.FullDateTimePattern;
                        break;
                    case ProtocolDateTimeFormatType.Custom:
                        // The custom string is returned unchecked; an invalid pattern shows up
                        // only when a date is later formatted with it.
                        protocolDateTimeFormat = CustomProtocolDateTimeFormatString;
                        break;
                }

                return protocolDateTimeFormat;
            }
        }

        public ProtocolDateTimeFormatType ProtocolDateFormat
        {
            get
            {
                // Stored on its own key, separate from ProtocolDateTimeFormat, so the date-only
                // pattern can use a different type than the combined one.
                return AppSettingsProvider.GetSettingValue<ProtocolDateTimeFormatType>("ProtocolDateFormat", ProtocolDateTimeFormatType.Short);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("ProtocolDateFormat", value);
            }
        }

        public String CustomProtocolDateFormatString
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<String>("CustomProtocolDateFormatString", _defaultCustomProtocolDateFormatString);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CustomProtocolDateFormatString", value);
            }
        }

        public String ProtocolDateFormatString
        {
            get
            {
                // Example with en-US: Short gives "M/d/yyyy", Long gives "dddd, MMMM d, yyyy", and
                // Custom returns the stored date string.
                String protocolDateTimeFormat = _defaultCustomProtocolDateFormatString;

                switch (ProtocolDateFormat)
                {
                    case ProtocolDateTimeFormatType.Short:
                        protocolDateTimeFormat = ProtocolFormattingLanguage.DateTimeFormat.ShortDatePattern;
                        break;
                    case ProtocolDateTimeFormatType.Long:
                        // Long uses LongDatePattern here, whereas the combined getter uses
                        // FullDateTimePattern, so the date-only result has no time part.
                        protocolDateTimeFormat = ProtocolFormattingLanguage.DateTimeFormat.LongDatePattern;
                        break;
                    case ProtocolDateTimeFormatType.Custom:
                        protocolDateTimeFormat = CustomProtocolDateFormatString;
                        break;
                }

                return protocolDateTimeFormat;
            }
        }

        public ProtocolDateTimeFormatType ProtocolTimeFormat
        {
            get
            {
                // Stored on its own key, so the time pattern can differ in type from both the date
                // and combined settings.
                return AppSettingsProvider.GetSettingValue<ProtocolDateTimeFormatType>("ProtocolTimeFormat", ProtocolDateTimeFormatType.Short);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("ProtocolTimeFormat", value);
            }
        }

        public String CustomProtocolTimeFormatString
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<String>("CustomProtocolTimeFormatString", _defaultCustomProtocolTimeFormatString);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CustomProtocolTimeFormatString", value);
            }
        }

        public String ProtocolTimeFormatString
        {
            get
            {
                // Example with en-US: Short gives "h:mm tt", Long gives "h:mm:ss tt", and Custom
                // returns the stored time string.
                String protocolDateTimeFormat = _defaultCustomProtocolTimeFormatString;

                switch (ProtocolTimeFormat)
                {
                    case ProtocolDateTimeFormatType.Short:
                        protocolDateTimeFormat = ProtocolFormattingLanguage.DateTimeFormat.ShortTimePattern;
                        break;
                    case ProtocolDateTimeFormatType.Long:
                        protocolDateTimeFormat = ProtocolFormattingLanguage.DateTimeFormat.LongTimePattern;
                        break;
                    case ProtocolDateTimeFormatType.Custom:
                        protocolDateTimeFormat = CustomProtocolTimeFormatString;
                        break;
                }

                return protocolDateTimeFormat;
            }
        }

        public String ProtocolFormattingLanguageCode
        {
            get
            {
                // Holds a culture name that ProtocolFormattingLanguage resolves on each read;
                // AppConstants supplies the default when none is stored.
                return AppSettingsProvider.GetSettingValue<String>("ProtocolFormattingLanguageCode", AppConstants.DefaultProtocolFormattingLanguageCode);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("ProtocolFormattingLanguageCode", value);
            }
        }

        public CultureInfo ProtocolFormattingLanguage
        {
            get
            {
                // Starts with the current thread's UI culture so the getter still returns a
                // culture when the stored code cannot be resolved.
                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

                try
                {
                    // GetCultureInfo throws for an unknown culture name; the empty catch swallows
                    // any failure and keeps the UI culture, so an invalid stored code silently
                    // falls back instead of failing.
                    culture = CultureInfo.GetCultureInfo(ProtocolFormattingLanguageCode);
                }
                catch
                {
                }

                return culture;
            }
        }

        public bool CanDeleteProtocolOnFinishedTask
        {
            get
            {
                return AppSettingsProvider.GetSettingValue<bool>("CanDeleteProtocolOnFinishedTask", false);
            }
            set
            {
                AppSettingsProvider.SetSettingValue("CanDeleteProtocolOnFinishedTask", value);
            }
        }


        /// <summary>
        /// Builds a new TempRootFolder on every call and wraps it in an already completed task; no
        /// asynchronous work takes place.
        /// </summary>
        public Task<IFolder> GetTempFolder()
        {
            return Task.FromResult((IFolder)new TempRootFolder());
        }

        public override Task ResetAsync()
        {
            // Each assignment goes through the property setter, so every key is written back to
            // the provider's default, or to the static fallback when the provider has none.
            // Template names, thumbnail size and the predefined lifetime list are not stored, so
            // nothing is reset for them.
            ProtocolOutputFileFormat = AppSettingsProvider.GetSettingDefaultValue<ProtocolOutputFormat>("ProtocolOutputFileFormat", _defaultProtocolOutputFormat);
            AutoSignUser = AppSettingsProvider.GetSettingDefaultValue<bool>("AutoSignUser", false);
            AlwaysOverwrite = AppSettingsProvider.GetSettingDefaultValue<bool>("AlwaysOverwrite", false);
            DownloadLinkLifeTimeDays = AppSettingsProvider.GetSettingDefaultValue<double>("DownloadLinkLifeTimeDays", _defaultDownloadLinkLifeTimeDays);
            AttachmentImageHeight = AppSettingsProvider.GetSettingDefaultValue<float>("AttachmentImageHeight", _defaultAttachmentImageHeight);
            AttachmentImageWidth = AppSettingsProvider.GetSettingDefaultValue<float>("AttachmentImageWidth", _defaultAttachmentImageWidth);
            PdfSignatureWidth = AppSettingsProvider.GetSettingDefaultValue<float>("PdfSignatureWidth", _defaultPdfSignatureWidth);
            PdfSignatureHeight = AppSettingsProvider.GetSettingDefaultValue<float>("PdfSignatureHeight", _defaultPdfSignatureHeight);
            DeleteSourceAfterConversion = AppSettingsProvider.GetSettingDefaultValue<bool>("DeleteSourceAfterConversion", false);
            AutoConvertToPdfWhenSigned = AppSettingsProvider.GetSettingDefaultValue<bool>("AutoConvertToPdfWhenSigned", false);
            ProtocolFileNameFormatString = AppSettingsProvider.GetSettingDefaultValue<String>("ProtocolFileNameFormatString", _defaultProtocolFileNameFormatString);
            ProtocolDateTimeFormat = AppSettingsProvider.GetSettingDefaultValue<ProtocolDateTimeFormatType>("ProtocolDateTimeFormat", ProtocolDateTimeFormatType.Short);
            CustomProtocolDateTimeFormatString = AppSettingsProvider.GetSettingDefaultValue<String>("CustomProtocolDateTimeFormatString", _defaultCustomProtocolDateTimeFormatString);
            ProtocolDateFormat = AppSettingsProvider.GetSettingDefaultValue<ProtocolDateTimeFormatType>("ProtocolDateFormat", ProtocolDateTimeFormatType.Short);
            CustomProtocolDateFormatString = AppSettingsProvider.GetSettingDefaultValue<String>("CustomProtocolDateFormatString", _defaultCustomProtocolDateFormatString);
            ProtocolTimeFormat = AppSettingsProvider.GetSettingDefaultValue<ProtocolDateTimeFormatType>("ProtocolTimeFormat", ProtocolDateTimeFormatType.Short);
            CustomProtocolTimeFormatString = AppSettingsProvider.GetSettingDefaultValue<String>("CustomProtocolTimeFormatString", _defaultCustomProtocolTimeFormatString);
            // Resetting the language code also changes ProtocolFormattingLanguage, and with it the
            // Short and Long patterns the three pattern getters return.
            ProtocolFormattingLanguageCode = AppSettingsProvider.GetSettingDefaultValue<String>("ProtocolFormattingLanguageCode", AppConstants.DefaultProtocolFormattingLanguageCode);
            CanDeleteProtocolOnFinishedTask = AppSettingsProvider.GetSettingDefaultValue<bool>("CanDeleteProtocolOnFinishedTask", false);

            // All writes above have already happened synchronously, so a completed task is
            // returned.
            return Task.CompletedTask;
        }
    }
}
