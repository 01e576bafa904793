// Stand-in for the PCLExt.FileStorage contracts: a file, a folder and the options the app passes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLExt.FileStorage
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum NameCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public interface IFile
    {
        string Name { get; }

        string Path { get; }

        bool Exists { get; }

        long Size { get; }

        DateTime LastWriteTime { get; }

        Stream Open(FileAccess fileAccess);

        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);

        Task DeleteAsync(CancellationToken cancellationToken = default);

        Task<IFile> CopyAsync(string newPath, NameCollisionOption collisionOption = NameCollisionOption.FailIfExists, CancellationToken cancellationToken = default);

        Task<IFile> CopyAsync(IFile destination, CancellationToken cancellationToken = default);

        Task<IFile> RenameAsync(string newName, NameCollisionOption collisionOption = NameCollisionOption.FailIfExists, CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Path { get; }

        bool Exists { get; }

        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);

        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option = CreationCollisionOption.FailIfExists, CancellationToken cancellationToken = default);

        Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default);

        Task<IList<IFile>> GetFilesAsync(string searchPattern = "*", CancellationToken cancellationToken = default);

        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);

        Task<string> GetUniqueFileSystemNameAsync(string desiredName, CancellationToken cancellationToken = default);

        Task DeleteAsync(CancellationToken cancellationToken = default);
    }
}
