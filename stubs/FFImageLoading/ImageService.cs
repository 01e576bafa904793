// Stand-in for FFImageLoading's image service: a load is configured by LoadFile and Success and runs on
// PreloadAsync, which reads the size from the PNG or JPEG header and reports it to the Success callback;
// there is no memory cache to clear.
using System;
using System.IO;

namespace FFImageLoading
{
    public interface IImageService
    {
        void InvalidateMemoryCache();

        Work.TaskParameter LoadFile(string filepath);
    }

    public class ImageService : IImageService
    {
        public static IImageService Instance { get; } = new ImageService();

        /// <summary>
        /// This is empty here, unlike FFImageLoading, where it clears the in-memory image cache.
        /// </summary>
        public void InvalidateMemoryCache()
        {
        }

        public Work.TaskParameter LoadFile(string filepath) => new Work.TaskParameter(filepath);
    }
}

namespace FFImageLoading
{
    public static class TaskParameterExtensions
    {
        public static System.Threading.Tasks.Task PreloadAsync(this Work.TaskParameter parameters) =>
            System.Threading.Tasks.Task.Run(parameters.Load);
    }
}

namespace FFImageLoading.Work
{
    public enum LoadingResult
    {
        Disk
    }

    public class ImageInformation
    {
        public int OriginalWidth { get; internal set; }

        public int OriginalHeight { get; internal set; }
    }

    public class TaskParameter
    {
        private readonly string _path;

        internal TaskParameter(string path)
        {
            _path = path;
        }

        private Action<ImageInformation, LoadingResult> _success;

        public TaskParameter Success(Action<ImageInformation, LoadingResult> action)
        {
            _success = action;
            return this;
        }

        /// <summary>
        /// A missing or unrecognised file just skips Success here, whereas FFImageLoading decodes
        /// the image and reports failures through its Error callback.
        /// </summary>
        internal void Load()
        {
            var information = ReadSize(_path);
            if (information != null)
            {
                _success?.Invoke(information, LoadingResult.Disk);
            }
        }

        private static ImageInformation ReadSize(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                var head = reader.ReadBytes(24);
                if (head.Length == 24 && head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G')
                {
                    return new ImageInformation { OriginalWidth = BigEndian(head, 16, 4), OriginalHeight = BigEndian(head, 20, 4) };
                }

                if (head.Length < 2 || head[0] != 0xFF || head[1] != 0xD8)
                {
                    return null;
                }

                // JPEG: walk the segments up to a start-of-frame marker, which holds height and width.
                reader.BaseStream.Position = 2;
                while (reader.BaseStream.Position + 9 < reader.BaseStream.Length)
                {
                    var segment = reader.ReadBytes(4);
                    var length = BigEndian(segment, 2, 2);
                    if (segment[1] >= 0xC0 && segment[1] <= 0xCF && segment[1] != 0xC4 && segment[1] != 0xC8 && segment[1] != 0xCC)
                    {
                        var frame = reader.ReadBytes(5);
                        return new ImageInformation { OriginalHeight = BigEndian(frame, 1, 2), OriginalWidth = BigEndian(frame, 3, 2) };
                    }

                    reader.BaseStream.Position += length - 2;
                }
            }

            return null;
        }

        private static int BigEndian(byte[] bytes, int offset, int count)
        {
            var value = 0;
            for (var i = 0; i < count; i++)
            {
                value = (value << 8) | bytes[offset + i];
            }

            return value;
        }
    }

    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : Work.ITransformation
    {
        public string Key => "CircleTransformation";
    }
}
