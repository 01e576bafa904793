// Stand-in for PCLExt.FileStorage files and its not-found exceptions: a file named by its path,
// read and written through System.IO.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PCLExt.FileStorage.Exceptions;

namespace PCLExt.FileStorage.Exceptions
{
    public class FileNotFoundException : Exception
    {
        public FileNotFoundException(string message)
            : base(message)
        {
        }
    }

    public class FolderNotFoundException : Exception
    {
        public FolderNotFoundException(string message)
            : base(message)
        {
        }
    }
}

namespace PCLExt.FileStorage.Files
{
    public class FileFromPath : IFile
    {
        public FileFromPath(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
        }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Path { get; }

        public bool Exists => File.Exists(Path);

        public long Size => new FileInfo(EnsureExists()).Length;

        public DateTime LastWriteTime => File.GetLastWriteTime(EnsureExists());

        public Stream Open(FileAccess fileAccess)
        {
            return fileAccess == FileAccess.Read
                ? new FileStream(EnsureExists(), FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)
                : new FileStream(EnsureExists(), FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.Read);
        }

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(Open(fileAccess));
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            File.Delete(EnsureExists());
            return Task.CompletedTask;
        }

        public Task<IFile> CopyAsync(string newPath, NameCollisionOption collisionOption = NameCollisionOption.FailIfExists, CancellationToken cancellationToken = default)
        {
            var target = Target(newPath, collisionOption);
            File.Copy(EnsureExists(), target, true);
            return Task.FromResult<IFile>(new FileFromPath(target));
        }

        public Task<IFile> CopyAsync(IFile destination, CancellationToken cancellationToken = default)
        {
            File.Copy(EnsureExists(), destination.Path, true);
            return Task.FromResult(destination);
        }

        public Task<IFile> RenameAsync(string newName, NameCollisionOption collisionOption = NameCollisionOption.FailIfExists, CancellationToken cancellationToken = default)
        {
            var target = Target(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Path), newName), collisionOption);
            if (target != Path)
            {
                File.Move(EnsureExists(), target, true);
            }

            return Task.FromResult<IFile>(new FileFromPath(target));
        }

        private string EnsureExists()
        {
            if (!File.Exists(Path))
            {
                throw new Exceptions.FileNotFoundException($"File not found: {Path}");
            }

            return Path;
        }

        private static string Target(string path, NameCollisionOption collisionOption)
        {
            path = System.IO.Path.GetFullPath(path);
            if (!File.Exists(path) || collisionOption == NameCollisionOption.ReplaceExisting)
            {
                return path;
            }

            if (collisionOption == NameCollisionOption.FailIfExists)
            {
                throw new IOException($"File already exists: {path}");
            }

            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), Folders.FolderFromPath.UniqueName(System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileName(path)));
        }
    }
}
