using System.IO;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using PCLExt.FileStorage;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class FileExtensions
    {
        /// <summary>
        /// Path.GetExtension gives ".PDF" for "a.b.PDF" and "" for no extension, which maps to
        /// application/octet-stream.
        /// </summary>
        public static string GetMimeType(this IFile file) => MimeTypeMap.GetMimeType(Path.GetExtension(file.Name));

        public static MediaTypeEnum GetMediaType(this IFile file) => MimeTypeMap.GetMediaType(file.GetMimeType());
    }
}
