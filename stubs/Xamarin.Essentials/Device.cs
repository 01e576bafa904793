// Stand-in for the static device API of Xamarin.Essentials (Preferences, Connectivity, DeviceInfo,
// AppInfo, FileSystem, MainThread, Email, Permissions); each answers like its Implementation class.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials.Implementation;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly PreferencesImplementation Implementation = new PreferencesImplementation();

        public static bool Get(string key, bool defaultValue) => Implementation.Get(key, defaultValue);

        public static int Get(string key, int defaultValue) => Implementation.Get(key, defaultValue);

        public static void Set(string key, bool value) => Implementation.Set(key, value);

        public static void Set(string key, int value) => Implementation.Set(key, value);
    }

    /// <summary>
    /// Internet over Ethernet while the phone's network is on (NetworkSwitch); no access and no profile while off.
    /// </summary>
    public static class Connectivity
    {
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public static NetworkAccess NetworkAccess => NetworkSwitch.IsOn ? NetworkAccess.Internet : NetworkAccess.None;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles =>
            NetworkSwitch.IsOn ? new[] { ConnectionProfile.Ethernet } : Array.Empty<ConnectionProfile>();

        internal static void OnChanged()
        {
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => new DeviceInfoImplementation().Platform;

        public static Version Version => new DeviceInfoImplementation().Version;
    }

    public static class AppInfo
    {
        public static AppTheme RequestedTheme => new AppInfoImplementation().RequestedTheme;

        public static void ShowSettingsUI() => Console.WriteLine("[Settings] open the app's settings page");
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => DataFolder.Get("local");

        public static string CacheDirectory => DataFolder.Get("cache");
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the UI thread, else hands it to the UI loop of the platform
        /// Xamarin.Forms runs on; before a platform is set up there is no other thread to wait for,
        /// so it runs at once.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action)
        {
            try
            {
                _ = Xamarin.Forms.Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                action();
                return;
            }

            if (Xamarin.Forms.Device.IsInvokeRequired)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
            }
            else
            {
                action();
            }
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message) => new EmailImplementation().ComposeAsync(message);
    }

    public static class Permissions
    {
        /// <summary>
        /// The user of this device allows every permission the app asks for.
        /// </summary>
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class CalendarRead : BasePermission
        {
        }

        public class CalendarWrite : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class Media : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }
}
