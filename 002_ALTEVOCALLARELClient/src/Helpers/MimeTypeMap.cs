/*
 * Maps file extensions to MIME types through one case-insensitive table, and sorts MIME types into
 * media kinds. GetMimeType and GetExtension read that table in opposite directions. GetMediaType
 * works from the MIME string alone, so it also classifies types the table lacks. No code writes
 * the table after it is built, so the methods need no call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALTEVO.CALLAREL.Client.Interfaces;

namespace ALTEVO.CALLAREL.Client.Helpers
{
    /// <summary>
    /// File extension and MIME type of the files attachments hold, and the media kind of a MIME type.
    /// </summary>
    public static class MimeTypeMap
    {
        private const string DefaultMimeType = "application/octet-stream";

        /// <summary>
        /// Keys keep their leading dot and compare ignoring case, so ".JPG" finds image/jpeg.
        /// Several keys share one value, as .jpg and .jpeg do, which is why the reverse lookup
        /// takes the first match.
        /// </summary>
        private static readonly Dictionary<string, string> _mimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".png", "image/png" }, { ".gif", "image/gif" },
            { ".bmp", "image/bmp" }, { ".heic", "image/heic" }, { ".pdf", "application/pdf" },
            { ".doc", "application/msword" }, { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" }, { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".ppt", "application/vnd.ms-powerpoint" }, { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { ".txt", "text/plain" }, { ".html", "text/html" }, { ".htm", "text/html" }, { ".zip", "application/zip" },
            { ".mp3", "audio/mpeg" }, { ".m4a", "audio/mp4" }, { ".wav", "audio/wav" }, { ".mp4", "video/mp4" }, { ".mov", "video/quicktime" },
        };

        /// <summary>
        /// Takes an extension with or without its dot; an unknown one gives application/octet-stream.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            // A Dictionary lookup throws on a null key, so null and empty return the default
            // before any lookup is made.
            if (string.IsNullOrEmpty(extension))
                return DefaultMimeType;
            // Adds the dot the keys carry: "pdf" becomes ".pdf" and gives application/pdf.
            if (!extension.StartsWith("."))
                extension = "." + extension;
            return _mimeTypes.TryGetValue(extension, out var mimeType) ? mimeType : DefaultMimeType;
        }

        /// <summary>
        /// The first extension (with its dot) of a MIME type; null when unknown.
        /// </summary>
        public static string GetExtension(string mimeType)
            => _mimeTypes.FirstOrDefault(x => string.Equals(x.Value, mimeType, StringComparison.OrdinalIgnoreCase)).Key;

        public static MediaTypeEnum GetMediaType(string mimeType)
        {
            if (string.IsNullOrEmpty(mimeType))
                return MediaTypeEnum.Unknown;
            // Lower-cased so that "IMAGE/PNG" passes the checks below; image/webp, absent from the
            // table, still gives Image.
            mimeType = mimeType.ToLowerInvariant();
            if (mimeType.StartsWith("image/")) return MediaTypeEnum.Image;
            if (mimeType.StartsWith("video/")) return MediaTypeEnum.Video;
            if (mimeType.StartsWith("audio/")) return MediaTypeEnum.Audio;
            // These are exact matches, so a type with parameters such as "text/plain;
            // charset=utf-8" skips them and ends as Other.
            if (mimeType == "application/pdf") return MediaTypeEnum.Pdf;
            if (mimeType == "text/plain") return MediaTypeEnum.Txt;
            if (mimeType == "text/html") return MediaTypeEnum.Html;
            // Substring tests cover both the legacy and the Open XML type of each Office format;
            // for example, the .docx type contains "wordprocessingml".
            if (mimeType.Contains("msword") || mimeType.Contains("wordprocessingml")) return MediaTypeEnum.Document;
            if (mimeType.Contains("ms-excel") || mimeType.Contains("spreadsheetml")) return MediaTypeEnum.Xls;
            if (mimeType.Contains("ms-powerpoint") || mimeType.Contains("presentationml")) return MediaTypeEnum.Ppt;
            return MediaTypeEnum.Other;
        }
    }
}
