// A small working replacement for the PCLStorage members the game calls (the save file data.json),
// written from its callers over System.IO, because no registry here serves PCLStorage.
// LocalStorage is a per-user folder on disk, created on first use.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public interface IFile
    {
        string Path { get; }
    }

    public interface IFolder
    {
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken));
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DiskFileSystem();

        class DiskFileSystem : IFileSystem
        {
            // The user's local application data folder (XDG_DATA_HOME on Linux), read on each use.
            public IFolder LocalStorage
            {
                get
                {
                    var path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BrimeLioGamesBirdVsDrone");
                    Directory.CreateDirectory(path);
                    return new DiskFolder(path);
                }
            }
        }

        class DiskFolder : IFolder
        {
            readonly string _path;

            public DiskFolder(string path)
            {
                _path = path;
            }

            public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
            {
                var path = System.IO.Path.Combine(_path, desiredName);
                if (File.Exists(path) && option == CreationCollisionOption.FailIfExists)
                    throw new IOException($"{path} exists.");
                // GenerateUniqueName is handled here like OpenIfExists, which returns the existing
                // file unchanged. PCLStorage instead creates a new file under a unique name.
                if (!File.Exists(path) || option == CreationCollisionOption.ReplaceExisting)
                    File.WriteAllText(path, string.Empty);
                return Task.FromResult<IFile>(new DiskFile(path));
            }

            public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
            {
                var path = System.IO.Path.Combine(_path, name);
                return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                    : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
            }

            public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
            {
                var path = System.IO.Path.Combine(_path, name);
                if (!File.Exists(path))
                    throw new FileNotFoundException(path);
                return Task.FromResult<IFile>(new DiskFile(path));
            }
        }

        class DiskFile : IFile
        {
            public DiskFile(string path)
            {
                Path = path;
            }

            public string Path { get; }
        }
    }

    public static class FileExtensions
    {
        public static Task<string> ReadAllTextAsync(this IFile file)
        {
            return File.ReadAllTextAsync(file.Path);
        }

        public static Task WriteAllTextAsync(this IFile file, string contents)
        {
            return File.WriteAllTextAsync(file.Path, contents);
        }
    }
}
