/*
 * Platform media helpers: video thumbnails and resolution, opening files, thumbnails by size, and
 * taking photos or capturing video as FileResult.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMediaTools
    {
        Task<byte[]> GetVideoThumbnailAsync(string sourceFile, MediaSize thumbnailSize);
        MediaSize GetVideoResolution(string sourceFile);
        Task OpenFile(string path);
        /// <summary>
        /// requestedSize is a uint, so it cannot be negative, unlike the MediaSize used for video
        /// thumbnails.
        /// </summary>
        Task<byte[]> GetThumbnailAsync(string filePath, uint requestedSize);

        Task<FileResult> TakePhotoAsync();

        Task<FileResult> CaptureVideoAsync();
    }
}
