// Stand-in for the camera and gallery of Plugin.Media: the camera writes a real picture (PNG) or
// clip (AVI) into the cache folder, with a copy in the album when asked; the gallery hands out the
// files named in CALLAREL_PICK_FILE (as the file picker does) or, without it, the newest sample.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIns;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    internal class MediaImplementation : IMedia
    {
        /// <summary>
        /// Always true here, while the real plugin reports whether the device has a camera.
        /// </summary>
        public bool IsCameraAvailable => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public async Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null)
        {
            return (await PickPhotosAsync(options)).First();
        }

        public async Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null)
        {
            return await Pick(path => SampleMedia.WritePhoto(path, 640, 480), ".png");
        }

        public async Task<MediaFile> PickVideoAsync()
        {
            return (await Pick(path => SampleMedia.WriteVideo(path, 64, 48), ".avi")).First();
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            // CompressionQuality and AllowCropping are ignored here, and the picture is a PNG,
            // while the real plugin saves a JPEG compressed at that quality.
            var percent = options.PhotoSize == PhotoSize.Custom ? options.CustomPhotoSize : options.PhotoSize == PhotoSize.Medium ? 50 : 100;
            var size = Math.Clamp(percent, 1, 100);
            return Task.FromResult(Capture(options, ".png", options.SaveToAlbum, path => SampleMedia.WritePhoto(path, 640 * size / 100, 480 * size / 100)));
        }

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
        {
            var scale = options.Quality == VideoQuality.Low ? 1 : options.Quality == VideoQuality.Medium ? 2 : 4;
            return Task.FromResult(Capture(options, ".avi", options.SaveToAlbum, path => SampleMedia.WriteVideo(path, 32 * scale, 24 * scale)));
        }

        private static MediaFile Capture(StoreMediaOptions options, string extension, bool saveToAlbum, Action<string> write)
        {
            var name = string.IsNullOrEmpty(options.Name) ? $"{(extension == ".png" ? "IMG" : "VID")}_{DateTime.Now:yyyyMMdd_HHmmss}" : options.Name;
            var path = Unique(DataFolder.Get("cache", "camera", options.Directory ?? string.Empty), name, extension);
            write(path);
            string albumPath = null;
            if (saveToAlbum)
            {
                albumPath = Unique(DataFolder.Get("pictures", options.Directory ?? string.Empty), name, extension);
                File.Copy(path, albumPath);
            }

            Console.WriteLine($"[Camera] captured {path}" + (albumPath == null ? string.Empty : $", album copy {albumPath}"));
            return new MediaFile(path, () => File.OpenRead(path), null, albumPath);
        }

        private static async Task<List<MediaFile>> Pick(Action<string> writeSample, string extension)
        {
            var paths = string.IsNullOrEmpty(Environment.GetEnvironmentVariable(FilePickerImplementation.Variable))
                ? null
                : (await new FilePickerImplementation().PickMultipleAsync()).Select(p => p.FullPath).ToList();
            if (paths == null)
            {
                var sample = Unique(DataFolder.Get("pictures", "gallery"), $"SAMPLE_{DateTime.Now:yyyyMMdd_HHmmss}", extension);
                writeSample(sample);
                Console.WriteLine($"[Gallery] picked the newest item {sample}");
                paths = new List<string> { sample };
            }

            return paths.Select(p => new MediaFile(p, () => File.OpenRead(p), null, p)).ToList();
        }

        private static string Unique(string folder, string name, string extension)
        {
            var path = Path.Combine(folder, name + extension);
            for (var i = 1; File.Exists(path); i++)
            {
                path = Path.Combine(folder, $"{name}_{i}{extension}");
            }

            return path;
        }
    }
}
