// Stand-in for Xamarin.Essentials.Implementation: what this device does when the app asks it.
// Requests to other apps (mail, SMS, maps, dialer, browser) are printed on standard output; a
// picked file is the path (or paths, separated like PATH) in CALLAREL_PICK_FILE, copied into the
// cache folder as a phone's picker does; without it the user cancelled.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace Xamarin.Essentials.Implementation
{
    public class AppInfoImplementation : IAppInfo
    {
        public string Name => Assembly.GetEntryAssembly()?.GetName().Name;

        public string PackageName => Name;

        /// <summary>
        /// Version and build are fixed strings here, whereas Xamarin.Essentials reads them from the
        /// installed app package.
        /// </summary>
        public string VersionString => "2.40.0";

        public string BuildString => "2400";

        /// <summary>
        /// Always Light in this stub, whereas Xamarin.Essentials reports the theme the system
        /// currently uses.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;
    }

    public class ClipboardImplementation : IClipboard
    {
        /// <summary>
        /// Only prints the text, so nothing reaches a system clipboard, unlike Xamarin.Essentials,
        /// which places the text there.
        /// </summary>
        public Task SetTextAsync(string text)
        {
            Console.WriteLine($"[Clipboard] {text}");
            return Task.CompletedTask;
        }
    }

    public class ConnectivityImplementation : IConnectivity
    {
        public NetworkAccess NetworkAccess => Connectivity.NetworkAccess;

        public IEnumerable<ConnectionProfile> ConnectionProfiles => Connectivity.ConnectionProfiles;

        /// <summary>
        /// Raised on each switch of the phone's network (NetworkSwitch), for every subscriber of any instance.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add => Connectivity.ConnectivityChanged += value;
            remove => Connectivity.ConnectivityChanged -= value;
        }
    }

    public class DeviceInfoImplementation : IDeviceInfo
    {
        public string Model => RuntimeInformation.OSDescription;

        public string Manufacturer => Environment.OSVersion.Platform.ToString();

        public string Name => Environment.MachineName;

        public string VersionString => Version.ToString();

        public Version Version => Environment.OSVersion.Version;

        public DevicePlatform Platform => DevicePlatform.Create(OperatingSystem.IsLinux() ? "Linux" : RuntimeInformation.OSDescription);

        /// <summary>
        /// Idiom and device type are fixed here, whereas Xamarin.Essentials detects phone, tablet
        /// and so on, and reports Virtual on an emulator.
        /// </summary>
        public DeviceIdiom Idiom => DeviceIdiom.Desktop;

        public DeviceType DeviceType => DeviceType.Physical;
    }

    public class EmailImplementation : IEmail
    {
        public Task ComposeAsync(string subject, string body, params string[] to)
        {
            return ComposeAsync(new EmailMessage { Subject = subject, Body = body, To = to?.Where(t => t != null).ToList() });
        }

        public Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[Email] to: {string.Join(", ", message.To ?? new List<string>())}; cc: {string.Join(", ", message.Cc ?? new List<string>())}; "
                + $"bcc: {string.Join(", ", message.Bcc ?? new List<string>())}; subject: {message.Subject}; format: {message.BodyFormat}; "
                + $"attachments: {string.Join(", ", (message.Attachments ?? new List<EmailAttachment>()).Select(a => a.FullPath))}");
            Console.WriteLine(message.Body);
            return Task.CompletedTask;
        }
    }

    public class FilePickerImplementation : IFilePicker
    {
        public const string Variable = "CALLAREL_PICK_FILE";

        public async Task<FileResult> PickAsync()
        {
            return (await PickMultipleAsync())?.First();
        }

        public Task<IEnumerable<FileResult>> PickMultipleAsync()
        {
            var paths = (Environment.GetEnvironmentVariable(Variable) ?? string.Empty)
                .Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries);
            if (paths.Length == 0)
            {
                Console.WriteLine($"[FilePicker] cancelled ({Variable} is not set)");
                return Task.FromResult<IEnumerable<FileResult>>(null);
            }

            var results = new List<FileResult>();
            foreach (var path in paths)
            {
                var copy = Path.Combine(DataFolder.Get("cache", "picked", Guid.NewGuid().ToString("N")), Path.GetFileName(path));
                File.Copy(path, copy);
                Console.WriteLine($"[FilePicker] picked {path}");
                results.Add(new FileResult(copy));
            }

            return Task.FromResult<IEnumerable<FileResult>>(results);
        }
    }

    public class LauncherImplementation : ILauncher
    {
        /// <summary>
        /// Any non-null uri counts as openable in this stub, whereas Xamarin.Essentials asks the
        /// platform whether some app can handle it.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(uri != null);

        public Task OpenAsync(Uri uri)
        {
            Console.WriteLine($"[Launcher] open {uri}");
            return Task.CompletedTask;
        }
    }

    public class MapImplementation : IMap
    {
        public Task OpenAsync(Placemark placemark) => OpenAsync(placemark, new MapLaunchOptions());

        public Task OpenAsync(Placemark placemark, MapLaunchOptions options)
        {
            Console.WriteLine($"[Map] open '{placemark?.CountryName}', navigation: {options?.NavigationMode}");
            return Task.CompletedTask;
        }
    }

    public class PermissionsImplementation : IPermissions
    {
        public Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            return new TPermission().CheckStatusAsync();
        }
    }

    public class PreferencesImplementation : IPreferences
    {
        private static readonly KeyValueFile Store = KeyValueFile.Preferences;

        public string Get(string key, string defaultValue) => Store.Get(key) ?? defaultValue;

        public bool Get(string key, bool defaultValue) => bool.TryParse(Store.Get(key), out var value) ? value : defaultValue;

        public int Get(string key, int defaultValue)
        {
            return int.TryParse(Store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;
        }

        public DateTime Get(string key, DateTime defaultValue)
        {
            return long.TryParse(Store.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? DateTime.FromBinary(value) : defaultValue;
        }

        public void Set(string key, string value) => Store.Set(key, value);

        public void Set(string key, bool value) => Store.Set(key, value.ToString());

        public void Set(string key, int value) => Store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public void Set(string key, DateTime value) => Store.Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));

        public void Remove(string key) => Store.Remove(key);
    }

    public class SecureStorageImplementation : ISecureStorage
    {
        private static readonly KeyValueFile Store = KeyValueFile.Secure;

        public Task<string> GetAsync(string key) => Task.FromResult(Store.Get(key));

        public Task SetAsync(string key, string value)
        {
            Store.Set(key, value);
            return Task.CompletedTask;
        }

        public bool Remove(string key) => Store.Remove(key);
    }

    public class SmsImplementation : ISms
    {
        public Task ComposeAsync(SmsMessage message)
        {
            Console.WriteLine($"[Sms] to: {string.Join(", ", message?.Recipients ?? new List<string>())}; {message?.Body}");
            return Task.CompletedTask;
        }
    }
}
