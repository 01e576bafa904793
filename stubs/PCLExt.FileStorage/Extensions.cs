// Stand-in for PCLExt.FileStorage.Extensions: writing a stream into a folder as a new file.
using System.IO;
using System.Threading.Tasks;

namespace PCLExt.FileStorage.Extensions
{
    public static class StreamExtensions
    {
        public static async Task<IFile> SaveTo(this Stream stream, IFolder folder, string fileName, CreationCollisionOption option)
        {
            var file = await folder.CreateFileAsync(fileName, option);
            using (var target = await file.OpenAsync(FileAccess.ReadAndWrite))
            {
                target.SetLength(0);
                await stream.CopyToAsync(target);
            }

            return file;
        }
    }
}
