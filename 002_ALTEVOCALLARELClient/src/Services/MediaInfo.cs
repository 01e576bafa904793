/*
 * Wraps one media item behind a single interface that yields its stream, thumbnail, pixel size,
 * byte length and MD5. The item can come from a camera or picker media file, a picked file result,
 * a storage file or a raw path. Each constructor fills the same read-only path, name and type
 * properties. The MIME type comes from the file extension, and the media type comes from that MIME
 * type. GetStreamAsync tries the wrapped objects first and then falls back to opening the path,
 * and GetMD5Async consumes and disposes that stream. Thumbnail and video work goes to a lazily
 * created media tools service.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using WELDAVIK.Cloud.Extention.Client.Helpers;
using MimeTypeMap = ALTEVO.CALLAREL.Client.Helpers.MimeTypeMap;
using FFImageLoading;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Files;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class MediaInfo : IMediaInfo, IDisposable
    {
        // Attributes
        #region Attributes
        private readonly MediaFile _mediaFile;
        /// <summary>
        /// Lazy, so the media tools service is only created when a thumbnail or a video size is
        /// actually requested.
        /// </summary>
        private readonly Lazy<IMediaTools> _mediaToolsService;
        /// <summary>
        /// Set only by the FileResult constructor; null otherwise, so GetStreamAsync skips that
        /// step.
        /// </summary>
        private readonly FileResult _fileResult;
        #endregion

        // Constructor
        #region Constructor
        public MediaInfo(MediaFile mediaFile, Lazy<IMediaTools> mediaToolsService, string displayFileName)
        {
            _mediaFile = mediaFile ?? throw new ArgumentNullException(nameof(mediaFile));
            _mediaToolsService = mediaToolsService ?? throw new ArgumentNullException(nameof(mediaToolsService));
            LibraryStoragePath = mediaFile.AlbumPath;
            AppStoragePath = mediaFile.Path;
            FileName = System.IO.Path.GetFileName(mediaFile.Path);
            Name = displayFileName;
            // The extension keeps its dot, e.g. "/x/photo.jpg" gives ".jpg", and the media type is
            // then derived from the resulting MIME type rather than from the file contents.
            MimeType = MimeTypeMap.GetMimeType(System.IO.Path.GetExtension(mediaFile.Path));
            MediaType = MimeTypeMap.GetMediaType(MimeType);
        }

        public MediaInfo(FileResult fileResult, Lazy<IMediaTools> mediaToolsService, string displayFileName)
        {
            _fileResult = fileResult ?? throw new ArgumentNullException(nameof(fileResult));
            _mediaToolsService = mediaToolsService ?? throw new ArgumentNullException(nameof(mediaToolsService));
            // Both paths point at the same picked location, so the path fallback in GetStreamAsync
            // works whichever one it picks.
            LibraryStoragePath = fileResult.FullPath;
            AppStoragePath = fileResult.FullPath;
            FileName = fileResult.FileName;
            Name = displayFileName;
            MimeType = MimeTypeMap.GetMimeType(System.IO.Path.GetExtension(fileResult.FileName));
            MediaType = MimeTypeMap.GetMediaType(MimeType);
        }

        public MediaInfo(IFile file, Lazy<IMediaTools> mediaToolsService, string displayFileName)
        {
            // The wrapped fields and LibraryStoragePath stay null here, so GetStreamAsync goes
            // straight to opening AppStoragePath.
            Ensure.NotNull(file, null);
            Ensure.NotNull(mediaToolsService, null);
            _mediaToolsService = mediaToolsService;
            LibraryStoragePath = null;
            AppStoragePath = file.Path;
            MimeType = file.GetMimeType();
            MediaType = file.GetMediaType();
            FileName = file.Name;
            Name = displayFileName;
        }

        public MediaInfo(string filePath, Lazy<IMediaTools> mediaToolsService, string displayFileName)
        {
            if (filePath.IsNullOrEmpty())
            {
                // An empty string is reported as ArgumentNullException too; LibraryStoragePath
                // stays null for this constructor.
                throw new ArgumentNullException(nameof(filePath));
            }

            _mediaToolsService = mediaToolsService ?? throw new ArgumentNullException(nameof(mediaToolsService));
            AppStoragePath = filePath;
            MimeType = MimeTypeMap.GetMimeType(System.IO.Path.GetExtension(filePath));
            MediaType = MimeTypeMap.GetMediaType(MimeType);
            FileName = System.IO.Path.GetFileName(filePath);
            Name = displayFileName;
        }
        #endregion

        // Properties Interface
        #region Properties Interface
        public string LibraryStoragePath { get; }
        public string AppStoragePath { get; }
        public string MimeType { get; }
        public MediaTypeEnum MediaType { get; }
        public string FileName { get; }
        public string Name { get; set; }
        /// <summary>
        /// Recomputed from disk on every read; 0 when there is no path, the file is absent or the
        /// lookup throws.
        /// </summary>
        public long Length => _GetLength();
        #endregion

        // Methods Interface
        #region Methods Interface
        /// <summary>
        /// Permet d'obtenir le stream associé au fichier
        /// </summary>
        /// <returns></returns>
        public async Task<Stream> GetStreamAsync()
        {
            Stream stream = null;

            // Tries the media file first, then the file result; an exception from either falls
            // through to the path fallback instead of propagating.
            try
            {
                if (_mediaFile != null)
                {
                    stream = _mediaFile.GetStream();
                }

                if (stream != null)
                {
                    return stream;
                }

                if (_fileResult != null)
                {
                    stream = await _fileResult.OpenReadAsync();
                }

                if (stream != null)
                {
                    return stream;
                }
            }
            catch (Exception)
            {
                // Ignored
            }

            // The app path is preferred, and the library path is used only when the app path is
            // null or empty.
            var filePath = AppStoragePath.IsNullOrEmpty() ? LibraryStoragePath : AppStoragePath;

            if (filePath.IsNullOrEmpty())
            {
                return null;
            }

            if (_FileExists(filePath))
            {
                // Other platforms open a FileStream directly, while UWP goes through the PCLExt
                // file wrapper; either way the caller owns and must dispose the returned stream.
                if (Device.RuntimePlatform != "UWP")
                {
                    stream = new FileStream(filePath, FileMode.Open, System.IO.FileAccess.Read);
                    return stream;
                }

                return new FileFromPath(filePath).Open(PCLExt.FileStorage.FileAccess.Read);
            }

            // Callers must handle null, which comes back when there is no usable path or the file
            // does not exist.
            return null;
        }

        /// <summary>
        /// Permet d'obtenir un thumbnail
        /// </summary>
        /// <param name="mediaSize"></param>
        /// <returns></returns>
        public async Task<byte[]> GetThumbnail(MediaSize mediaSize)
        {
            // Essayer de recuperer un thumbnail si l'image par exemple est trop longe à charger
            if (MediaType == MediaTypeEnum.Image)
            {
                // An image thumbnail is only attempted when the app-path file exists; a failure is
                // swallowed and the method ends at the final null return.
                try
                {
                    if (_FileExists(AppStoragePath))
                    {
                        return await _mediaToolsService.Value.GetThumbnailAsync(AppStoragePath, mediaSize.Width);
                    }
                }
                catch 
                {
                    // ignored. 
                }
            }

            // Essayer de recuperer le 1ere Frame d'une video comme thumbnail
            if (MediaType == MediaTypeEnum.Video)
            {
                try
                {
                    // A video thumbnail is taken from the app path; any failure returns the bytes
                    // of an embedded video icon instead of null.
                    return await _mediaToolsService.Value.GetVideoThumbnailAsync(AppStoragePath, mediaSize);
                }
                catch (Exception)
                { 
                    //String de la vignette video manquante
                    string container = "resource://ALTEVO.CALLAREL.Client.Resources.Svg.ic_filetype_video.svg";

                    //Récupération du nom de la ressource
                    string[] adress = container.Split(new char[] { '.' });
                    // The last two dot-separated parts of the resource string form the embedded
                    // resource key, e.g. "ic_filetype_video.svg".
                    string keyvideo = $"{adress[adress.Length - 2]}.{adress[adress.Length - 1]}";

                    //Recupération de la vignette video dans les resssources embarqué
                    return ResourceLoader.GetEmbeddedResourceBytes(ResourceLoader.CurrentAssembly, keyvideo);
                }
            }

            // Reached for media that is neither image nor video, or when an image thumbnail could
            // not be made.
            return null;
        }

        /// <summary>
        /// Permet d'obtenir la taille du media en largeur et en hauteur
        /// </summary>
        /// <returns></returns>
        public MediaSize GetSize()
        {
            if (MediaType == MediaTypeEnum.Image)
            {
                var height = 0;
                var width = 0;

                // Width and height stay 0 if the image cannot be loaded, so a zero size can come
                // back.
                try
                {
                    // Runs the preload on the thread pool and blocks the calling thread until it
                    // completes; the Success callback writes the captured width and height.
                    Task.Run(() => ImageService.Instance.LoadFile(AppStoragePath).Success((imageInformation, loadingResult)
                        =>
                    {
                        height = imageInformation.OriginalHeight;
                        width = imageInformation.OriginalWidth;
                    }).PreloadAsync()).GetAwaiter().GetResult();
                }
                catch
                {
                    // ignored.
                }

                // A failed or skipped load gives MediaSize(0, 0).
                return new MediaSize((uint)width, (uint)height);
            }

            if (MediaType == MediaTypeEnum.Video)
            {
                // Not guarded by a try, so exceptions from reading the video resolution reach the
                // caller.
                return _mediaToolsService.Value.GetVideoResolution(AppStoragePath);
            }

            return MediaSize.Zero;
        }

        /// <summary>
        /// Permet d'obtenir le hash MD5 (Base64) du contenu du media
        /// </summary>
        /// <returns></returns>
        public async Task<string> GetMD5Async()
        {
            Stream stream = null;

            try
            {
                stream = await GetStreamAsync();
                // If GetStreamAsync returned null, that null is passed to the hash helper; the
                // finally block disposes the stream whether hashing succeeds or throws.
                return Md5Helper.CalculateBase64Md5(stream);
            }
            finally
            {
                stream?.Dispose();
            }
        }
        #endregion

        // Methods
        #region Methods
        private long _GetLength()
        {
            if (AppStoragePath.IsNullOrEmpty())
            {
                return 0;
            }

            try
            {
                // Any exception while probing the file yields 0 rather than propagating.
                var file = new FileFromPath(AppStoragePath);

                if (file.Exists)
                {
                    return file.Size;
                }
            }
            catch
            {
                return 0;
            }

            return 0;
        }

        /// <summary>
        /// Returns false for a null or empty path or on any exception, so callers can test
        /// existence without their own try.
        /// </summary>
        private bool _FileExists(string filePath)
        {
            if (filePath.IsNullOrEmpty())
            {
                return false;
            }

            try
            {
                var file = new FileFromPath(filePath);
                return file.Exists;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        // IDisposable
        #region IDisposable
        // - Constructor and Destructor
        #region Constructor and Destructor
        ~MediaInfo()
        {
            // The finalizer passes false so the managed media file is not touched during
            // finalization.
            Dispose(false);
        }
        #endregion

        // - IDisposable Implementation
        #region IDisposable Implementation
        /// <summary>
        /// Permet de libérer les ressources utilisé par l'objet
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization after an explicit dispose keeps the finalizer from running
            // the cleanup path again.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Permet de libérer les ressources utilisé par l'objet
        /// </summary>
        /// <param name="disposing">Indique si c'est une libération explicite</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the wrapped MediaFile is released here; streams handed out by GetStreamAsync
            // belong to their callers.
            if (disposing && _mediaFile != null)
            {
                _mediaFile.Dispose();
            }
        }
        #endregion
        #endregion
    }
}
