// Stand-in for Plugin.Media.Abstractions: the media file handed back and the options the app
// passes to the camera and the gallery.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        Medium,
        Custom
    }

    public enum VideoQuality
    {
        Low,
        Medium,
        High
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public bool SaveToAlbum { get; set; }

        public bool AllowCropping { get; set; }

        public int CompressionQuality { get; set; } = 100;

        public PhotoSize PhotoSize { get; set; }

        public int CustomPhotoSize { get; set; } = 100;
    }

    public class StoreVideoOptions : StoreMediaOptions
    {
        public bool SaveToAlbum { get; set; }

        public VideoQuality Quality { get; set; } = VideoQuality.High;
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaPermissionException : Exception
    {
    }

    public class MediaFile : IDisposable
    {
        private readonly Func<Stream> _streamGetter;
        private readonly Action _dispose;

        public MediaFile(string path, Func<Stream> streamGetter, Action dispose = null, string albumPath = null)
        {
            Path = path;
            AlbumPath = albumPath;
            _streamGetter = streamGetter;
            _dispose = dispose;
        }

        public string Path { get; }

        public string AlbumPath { get; }

        public Stream GetStream() => _streamGetter();

        /// <summary>
        /// Dispose only runs the given action here, while the real MediaFile marks itself disposed
        /// so that a later GetStream throws ObjectDisposedException.
        /// </summary>
        public void Dispose() => _dispose?.Invoke();
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        Task<bool> Initialize();

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);

        Task<System.Collections.Generic.List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null);

        Task<MediaFile> PickVideoAsync();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> TakeVideoAsync(StoreVideoOptions options);
    }
}
