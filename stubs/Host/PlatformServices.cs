// Stands in for the services the Android and iOS projects register through their IPlatformInitializer: closing the
// app, cache and cookies, version info and store (the store's version is CALLAREL_STORE_VERSION, by default the
// installed one), media tools, push handle, file system, orientation.
using System;
using System.IO;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Calendar;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Upgrade;
using ALTEVO.CALLAREL.Plugin.CrossCalendar.Abstractions;
using DeviceStandIns;
using Prism;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CALLAREL.Host
{
    public sealed class PlatformInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IAADOptions, AADOptions>();
            containerRegistry.RegisterSingleton<IAADPlatformAuthenticator, SignInStandIn>();
            containerRegistry.RegisterSingleton<ICloseApp, CloseApp>();
            containerRegistry.RegisterSingleton<IClearCacheAndTemp, ClearCacheAndTemp>();
            containerRegistry.RegisterSingleton<IClearCookies, ClearCookies>();
            containerRegistry.RegisterSingleton<IVersionInfo, VersionInfo>();
            containerRegistry.RegisterSingleton<IMediaTools, MediaTools>();
            containerRegistry.RegisterSingleton<INotificationProvider, NotificationProvider>();
            containerRegistry.RegisterSingleton<IFileSystemHelper, FileSystemHelper>();
            containerRegistry.RegisterSingleton<IOrientationService, OrientationService>();
            containerRegistry.RegisterSingleton<ICalendars, DeviceCalendar>();
            containerRegistry.RegisterSingleton<IPlatformCalendarService, PlatformCalendarService>();
        }
    }

    public sealed class CloseApp : ICloseApp
    {
        public void CloseApplication()
        {
            Console.WriteLine("[App] closed");
            // Ends the UI loop, and with it the process.
            Device.PlatformServices.QuitApplication();
        }
    }

    public sealed class ClearCacheAndTemp : IClearCacheAndTemp
    {
        public Task Clear()
        {
            foreach (var emptied in new[] { DataFolder.Get("cache"), DataFolder.Get("temp") })
            {
                foreach (var file in Directory.GetFiles(emptied))
                    File.Delete(file);
                foreach (var folder in Directory.GetDirectories(emptied))
                    Directory.Delete(folder, true);
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The sign-in stand-in keeps no browser, so there are no cookies to clear.
    /// </summary>
    public sealed class ClearCookies : IClearCookies
    {
        public Task Clear() => Task.CompletedTask;
    }

    /// <summary>
    /// The installed version is the app's own; the store offers the version in CALLAREL_STORE_VERSION, by default
    /// the installed one.
    /// </summary>
    public sealed class VersionInfo : IVersionInfo
    {
        public const string StoreVersionVariable = "CALLAREL_STORE_VERSION";

        public VersionCode InstalledVersion => new VersionCode(new Xamarin.Essentials.Implementation.AppInfoImplementation().VersionString);

        public async Task<bool> IsUsingLatestVersion() => InstalledVersion.CompareTo(await GetLatestVersion()) >= 0;

        public Task<VersionCode> GetLatestVersion()
        {
            var store = Environment.GetEnvironmentVariable(StoreVersionVariable);
            return Task.FromResult(string.IsNullOrEmpty(store) ? InstalledVersion : new VersionCode(store));
        }

        public Task OpenAppInStore()
        {
            Console.WriteLine("[Store] open the app's store page");
            return Task.CompletedTask;
        }
    }

    public sealed class MediaTools : IMediaTools
    {
        /// <summary>
        /// Video thumbnails are empty and resolutions zero for any file, which is never read, where
        /// a phone would decode the video.
        /// </summary>
        public Task<byte[]> GetVideoThumbnailAsync(string sourceFile, MediaSize thumbnailSize) => Task.FromResult(Array.Empty<byte>());

        public MediaSize GetVideoResolution(string sourceFile) => MediaSize.Zero;

        public Task OpenFile(string path)
        {
            Console.WriteLine($"[Open] {path}");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Thumbnails are the file's own bytes: the text screen shows no image.
        /// </summary>
        public Task<byte[]> GetThumbnailAsync(string filePath, uint requestedSize) => File.ReadAllBytesAsync(filePath);

        /// <summary>
        /// No camera opens: a generated sample picture or video is written to the cache and
        /// returned as if it had just been captured.
        /// </summary>
        public Task<FileResult> TakePhotoAsync() => Task.FromResult(Capture(".png", path => SampleMedia.WritePhoto(path, 640, 480)));

        public Task<FileResult> CaptureVideoAsync() => Task.FromResult(Capture(".avi", path => SampleMedia.WriteVideo(path, 64, 48)));

        private static FileResult Capture(string extension, Action<string> write)
        {
            var path = Path.Combine(DataFolder.Get("cache", "camera"), $"{(extension == ".png" ? "IMG" : "VID")}_{DateTime.Now:yyyyMMdd_HHmmssfff}{extension}");
            write(path);
            Console.WriteLine($"[Camera] captured {path}");
            return new FileResult(path);
        }
    }

    /// <summary>
    /// The push handle of this device: one id kept in the data folder.
    /// </summary>
    public sealed class NotificationProvider : INotificationProvider
    {
        public Task<string> GetPnsHandleAsync()
        {
            var path = Path.Combine(DataFolder.Path, "pns-handle.txt");
            // The id is made on the first call and kept across runs; a phone's handle comes from
            // its push service.
            if (!File.Exists(path))
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            return Task.FromResult(File.ReadAllText(path));
        }

        /// <summary>
        /// Does nothing: no permission is asked for.
        /// </summary>
        public void CheckPushNotificationPermissions()
        {
        }
    }

    /// <summary>
    /// The device's folder choice is always its Downloads folder in the data folder.
    /// </summary>
    public sealed class FileSystemHelper : IFileSystemHelper
    {
        private readonly Lazy<ILocalEnvironmentService> _environmentService;

        public FileSystemHelper(Lazy<ILocalEnvironmentService> environmentService)
        {
            _environmentService = environmentService;
        }

        public Task<string> SelectFolder() => Task.FromResult(GetDownloadsPath());

        public string GetDownloadsPath() => DataFolder.Get("Downloads");

        /// <summary>
        /// Storage permission always counts as granted.
        /// </summary>
        public Task<bool> CheckPermission() => Task.FromResult(true);

        /// <summary>
        /// The attachment's file lies under the current environment's folder; the copy keeps its extension.
        /// </summary>
        public async Task<bool> SaveFileAttachmentToDevice(IBaseAttachment attachment, string targetName)
        {
            var root = await _environmentService.Value.CurrentEnvironment.GetLocalStorageRootFolderAsync();
            var source = Path.Combine(root.Path, attachment.LocalStoragePath ?? string.Empty);
            if (!File.Exists(source))
                return false;

            var target = Path.Combine(GetDownloadsPath(), Path.HasExtension(targetName) ? targetName : targetName + Path.GetExtension(source));
            File.Copy(source, target, true);
            Console.WriteLine($"[Files] saved {target}");
            return true;
        }
    }

    public sealed class OrientationService : IOrientationService
    {
        public DeviceOrientations CurrentOrientation { get; private set; } = DeviceOrientations.Portrait;

        /// <summary>
        /// Locking only records the orientation, and unlocking leaves it as it was; no screen
        /// turns.
        /// </summary>
        public void LockOrientation(DeviceOrientations orientation) => CurrentOrientation = orientation;

        public void UnlockOrientation()
        {
        }
    }
}
