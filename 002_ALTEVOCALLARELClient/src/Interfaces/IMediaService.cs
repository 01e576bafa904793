/*
 * Picks or captures photos, videos and files, copies and opens files, and builds IMediaInfo for a
 * path. Async Can checks report whether each kind of pick or capture is possible. Capture methods
 * take MediaNameOptions and return FluentResults Result values, while pick methods return media
 * directly.
 */
using FluentResults;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IMediaService
    {
        Task<bool> CanPickPhotoAsync();
        Task<bool> CanTakePhotoAsync();
        Task<bool> CanPickVideoAsync();
        Task<bool> CanTakeVideoAsync();
        Task<bool> CanPickFileAsync();
        Task<IMediaInfo> PickPhotoAsync(PickMediaOptions options = null);
        Task<List<IMediaInfo>> PickPhotosAsync(PickMediaOptions options = null);
        Task<Result<IMediaInfo>> TakePhotoAsync(MediaNameOptions nameOptions, StoreCameraMediaOptions options = null);
        /// <summary>
        /// limit is a nullable int; the overload below has no limit parameter.
        /// </summary>
        Task<Result<List<IMediaInfo>>> TakePhotosAsync(int? limit, MediaNameOptions nameOptions, StoreCameraMediaOptions options = null);
        Task<Result<List<IMediaInfo>>> TakePhotosAsync(MediaNameOptions nameOptions, StoreCameraMediaOptions options = null);
        Task<IMediaInfo> PickVideoAsync();
        Task<Result<IMediaInfo>> TakeVideoAsync(MediaNameOptions nameOptions, StoreVideoOptions options = null);
        Task<IMediaInfo> PickFileAsync();
        Task<List<IMediaInfo>> PickMediaFilesAsync(MediaTypeEnum mediaType);
        Task<List<IMediaInfo>> PickFilesAsync();
        Task OpenTempFileAsync(string filePath);
        Task<string> CopyToTempAsync(string sourcePath, string destinationFileName);
        Task OpenFileAsync(string filePath, string openAsFileName);
        /// <summary>
        /// Takes content as a string rather than a path, and is the only Task-returning method here
        /// without an Async suffix.
        /// </summary>
        Task OpenAsFile(string content, string openAsFileName);
        /// <summary>
        /// The only synchronous member, returning a non-Task value.
        /// </summary>
        IMediaInfo GetMediaInfo(string filePath, string displayFileName);
    }
}
