/*
 * Describes one media file: storage paths, type, MIME type, names and length, with async access to
 * its stream, thumbnail and MD5 hash; it is IDisposable.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMediaInfo : IDisposable
    {
        string AppStoragePath { get; }
        string LibraryStoragePath { get; }
        MediaTypeEnum MediaType { get; }
        string MimeType { get; }
        /// <summary>
        /// Name is the only settable member.
        /// </summary>
        string Name { get; set; }
        string FileName { get; }
        long Length { get; }
        Task<Stream> GetStreamAsync();
        Task<byte[]> GetThumbnail(MediaSize thumbnailSize);
        MediaSize GetSize();
        Task<string> GetMD5Async();
    }
}
