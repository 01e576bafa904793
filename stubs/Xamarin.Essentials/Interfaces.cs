// Stand-in for Xamarin.Essentials.Interfaces: the injectable faces of the device API that the app
// registers in its container.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials.Interfaces
{
    public interface IAppInfo
    {
        string Name { get; }

        string PackageName { get; }

        string VersionString { get; }

        string BuildString { get; }

        AppTheme RequestedTheme { get; }
    }

    public interface IClipboard
    {
        Task SetTextAsync(string text);
    }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }

        IEnumerable<ConnectionProfile> ConnectionProfiles { get; }

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public interface IDeviceInfo
    {
        string Model { get; }

        string Manufacturer { get; }

        string Name { get; }

        string VersionString { get; }

        DevicePlatform Platform { get; }

        DeviceIdiom Idiom { get; }

        DeviceType DeviceType { get; }
    }

    public interface IEmail
    {
        Task ComposeAsync(string subject, string body, params string[] to);

        Task ComposeAsync(EmailMessage message);
    }

    public interface IFilePicker
    {
        Task<FileResult> PickAsync();

        Task<IEnumerable<FileResult>> PickMultipleAsync();
    }

    public interface ILauncher
    {
        Task<bool> CanOpenAsync(Uri uri);

        Task OpenAsync(Uri uri);
    }

    public interface IMap
    {
        Task OpenAsync(Placemark placemark);

        Task OpenAsync(Placemark placemark, MapLaunchOptions options);
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : Permissions.BasePermission, new();
    }

    /// <summary>
    /// Only the string and DateTime overloads are declared here; the Xamarin.Essentials interface
    /// also has bool, int, long, double and float ones, plus overloads that take a shared store
    /// name.
    /// </summary>
    public interface IPreferences
    {
        string Get(string key, string defaultValue);

        DateTime Get(string key, DateTime defaultValue);

        void Set(string key, string value);

        void Set(string key, DateTime value);

        void Remove(string key);
    }

    public interface ISecureStorage
    {
        Task<string> GetAsync(string key);

        Task SetAsync(string key, string value);

        bool Remove(string key);
    }

    public interface ISms
    {
        Task ComposeAsync(SmsMessage message);
    }
}
