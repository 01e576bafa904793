// Stand-in for PCLExt.FileStorage folders: a folder named by its path and the device's root
// folders, which here live under the data folder (the application folder is where the app runs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PCLExt.FileStorage.Exceptions;
using PCLExt.FileStorage.Files;
using Xamarin.Essentials;

namespace PCLExt.FileStorage.Folders
{
    public class FolderFromPath : IFolder
    {
        public FolderFromPath(string path)
        {
            Path = System.IO.Path.GetFullPath(path);
        }

        public string Path { get; }

        public bool Exists => Directory.Exists(Path);

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(EnsureExists(), desiredName);
            if (File.Exists(path))
            {
                switch (option)
                {
                    case CreationCollisionOption.FailIfExists:
                        throw new IOException($"File already exists: {path}");
                    case CreationCollisionOption.GenerateUniqueName:
                        path = System.IO.Path.Combine(Path, UniqueName(Path, desiredName));
                        break;
                    case CreationCollisionOption.OpenIfExists:
                        return Task.FromResult<IFile>(new FileFromPath(path));
                }
            }

            File.WriteAllBytes(path, Array.Empty<byte>());
            return Task.FromResult<IFile>(new FileFromPath(path));
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option = CreationCollisionOption.FailIfExists, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (Directory.Exists(path))
            {
                switch (option)
                {
                    case CreationCollisionOption.FailIfExists:
                        throw new IOException($"Folder already exists: {path}");
                    case CreationCollisionOption.GenerateUniqueName:
                        path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), UniqueName(System.IO.Path.GetDirectoryName(path), System.IO.Path.GetFileName(path)));
                        break;
                    case CreationCollisionOption.ReplaceExisting:
                        Directory.Delete(path, true);
                        break;
                }
            }

            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new FolderFromPath(path));
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default)
        {
            var folder = new FolderFromPath(System.IO.Path.Combine(Path, name));
            folder.EnsureExists();
            return Task.FromResult<IFolder>(folder);
        }

        public Task<IList<IFile>> GetFilesAsync(string searchPattern = "*", CancellationToken cancellationToken = default)
        {
            return Task.FromResult<IList<IFile>>(Directory.GetFiles(EnsureExists(), searchPattern).Select(f => (IFile)new FileFromPath(f)).ToList());
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }

        public Task<string> GetUniqueFileSystemNameAsync(string desiredName, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(UniqueName(EnsureExists(), desiredName));
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            Directory.Delete(EnsureExists(), true);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The name itself when nothing in the folder has it, otherwise "name (2).ext", "name (3).ext", ...
        /// </summary>
        internal static string UniqueName(string folder, string desiredName)
        {
            var name = desiredName;
            for (var i = 2; File.Exists(System.IO.Path.Combine(folder, name)) || Directory.Exists(System.IO.Path.Combine(folder, name)); i++)
            {
                name = $"{System.IO.Path.GetFileNameWithoutExtension(desiredName)} ({i}){System.IO.Path.GetExtension(desiredName)}";
            }

            return name;
        }

        private string EnsureExists()
        {
            if (!Directory.Exists(Path))
            {
                throw new FolderNotFoundException($"Folder not found: {Path}");
            }

            return Path;
        }
    }

    public class ApplicationRootFolder : FolderFromPath
    {
        public ApplicationRootFolder()
            : base(AppContext.BaseDirectory)
        {
        }
    }

    public class LocalRootFolder : FolderFromPath
    {
        public LocalRootFolder()
            : base(FileSystem.AppDataDirectory)
        {
        }
    }

    public class CacheRootFolder : FolderFromPath
    {
        public CacheRootFolder()
            : base(FileSystem.CacheDirectory)
        {
        }
    }

    public class TempRootFolder : FolderFromPath
    {
        public TempRootFolder()
            : base(DataFolder.Get("temp"))
        {
        }
    }

    public class RoamingRootFolder : FolderFromPath
    {
        public RoamingRootFolder()
            : base(DataFolder.Get("roaming"))
        {
        }
    }

    public class DocumentsRootFolder : FolderFromPath
    {
        public DocumentsRootFolder()
            : base(DataFolder.Get("documents"))
        {
        }
    }

    public class PicturesRootFolder : FolderFromPath
    {
        public PicturesRootFolder()
            : base(DataFolder.Get("pictures"))
        {
        }
    }

    public class VideosRootFolder : FolderFromPath
    {
        public VideosRootFolder()
            : base(DataFolder.Get("videos"))
        {
        }
    }

    public class MusicRootFolder : FolderFromPath
    {
        public MusicRootFolder()
            : base(DataFolder.Get("music"))
        {
        }
    }
}
