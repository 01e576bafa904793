/*
 * Maps a file extension to a MIME type through a fixed, case-insensitive lookup table, falling
 * back to application/octet-stream. GetMimeType first makes the extension start with a dot, so
 * 'PDF', '.pdf' and '.PDF' all give application/pdf.
 */
using System;
using System.Collections.Generic;

namespace WELDAVIK.Cloud.Extention.Client.Helpers
{
    public static class MimeTypeMap
    {
        private const string DefaultMimeType = "application/octet-stream";

        /// <summary>
        /// OrdinalIgnoreCase lets '.JPG' match '.jpg' without lowercasing. Each key needs its
        /// leading dot, because GetMimeType always looks up a dotted form.
        /// </summary>
        private static readonly Dictionary<string, string> _mimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".png", "image/png" },
            { ".gif", "image/gif" },
            { ".bmp", "image/bmp" },
            { ".tif", "image/tiff" },
            { ".tiff", "image/tiff" },
            { ".heic", "image/heic" },
            { ".pdf", "application/pdf" },
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".ppt", "application/vnd.ms-powerpoint" },
            { ".pptx", "application/vnd.openxmlformats-officedocument.presentationml.presentation" },
            { ".txt", "text/plain" },
            { ".csv", "text/csv" },
            { ".htm", "text/html" },
            { ".html", "text/html" },
            { ".xml", "application/xml" },
            { ".json", "application/json" },
            { ".zip", "application/zip" },
            { ".mp3", "audio/mpeg" },
            { ".m4a", "audio/mp4" },
            { ".wav", "audio/wav" },
            { ".mp4", "video/mp4" },
            { ".mov", "video/quicktime" },
        };

        /// <summary>
        /// Takes an extension with or without its dot; unknown or empty gives application/octet-stream.
        /// </summary>
        public static string GetMimeType(string extension)
        {
            if (string.IsNullOrEmpty(extension))
            {
                return DefaultMimeType;
            }
            // Only one dot is prepended. 'png' becomes '.png', but a whole file name such as
            // 'photo.png' becomes '.photo.png', is not found, and falls back to the default.
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            // An extension missing from the table, for example '.webp', gives
            // application/octet-stream.
            return _mimeTypes.TryGetValue(extension, out var mimeType) ? mimeType : DefaultMimeType;
        }
    }
}
