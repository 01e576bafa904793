// Stand-in for NativeMedia's gallery: the user picks the files named in CALLAREL_PICK_FILE (as the
// file picker does, at most selectionLimit of them) or, without it, the newest item of the first
// asked type, which this device's camera writes on the spot (PNG picture or AVI clip).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIns;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;

namespace NativeMedia
{
    public enum MediaFileType
    {
        Image,
        Video
    }

    public interface IMediaFile
    {
        string NameWithoutExtension { get; }

        string Extension { get; }

        Task<Stream> OpenReadAsync();
    }

    public class MediaPickResult
    {
        internal MediaPickResult(IEnumerable<IMediaFile> files)
        {
            Files = files;
        }

        public IEnumerable<IMediaFile> Files { get; }
    }

    public static class MediaGallery
    {
        public static async Task<MediaPickResult> PickAsync(int selectionLimit, params MediaFileType[] types)
        {
            var paths = string.IsNullOrEmpty(Environment.GetEnvironmentVariable(FilePickerImplementation.Variable))
                ? null
                : (await new FilePickerImplementation().PickMultipleAsync()).Select(p => p.FullPath).Take(selectionLimit).ToList();
            if (paths == null)
            {
                // Only the first requested type decides what gets written, and with no type given
                // a picture is written, whereas the real gallery lets the user choose among all
                // the requested types.
                var video = types?.FirstOrDefault() == MediaFileType.Video;
                var sample = Path.Combine(DataFolder.Get("pictures", "gallery"), $"SAMPLE_{Guid.NewGuid():N}{(video ? ".avi" : ".png")}");
                if (video)
                {
                    SampleMedia.WriteVideo(sample, 64, 48);
                }
                else
                {
                    SampleMedia.WritePhoto(sample, 640, 480);
                }

                Console.WriteLine($"[Gallery] picked the newest item {sample}");
                paths = new List<string> { sample };
            }

            return new MediaPickResult(paths.Select(p => (IMediaFile)new MediaFile(p)).ToList());
        }

        private class MediaFile : IMediaFile
        {
            private readonly string _path;

            public MediaFile(string path)
            {
                _path = path;
            }

            public string NameWithoutExtension => Path.GetFileNameWithoutExtension(_path);

            public string Extension => Path.GetExtension(_path).TrimStart('.');

            public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(_path));
        }
    }
}
