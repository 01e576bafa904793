// Stand-in for the value types of Xamarin.Essentials that the app uses: network state, platform,
// idiom, theme, permission status, e-mail/SMS/map requests, picked files and hex colours.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Xamarin.Essentials also has Local, which is missing here, so the numeric values of the later
    /// members differ from the library's.
    /// </summary>
    public enum NetworkAccess
    {
        Unknown,
        None,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        Cellular,
        Ethernet,
        WiFi
    }

    /// <summary>
    /// The state after a switch of the phone's network (NetworkSwitch).
    /// </summary>
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles)
        {
            NetworkAccess = access;
            ConnectionProfiles = connectionProfiles;
        }

        public NetworkAccess NetworkAccess { get; }

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; }
    }

    public enum AppTheme
    {
        Unspecified,
        Light,
        Dark
    }

    /// <summary>
    /// Xamarin.Essentials also has Virtual for emulators, which this stub lacks.
    /// </summary>
    public enum DeviceType
    {
        Unknown,
        Physical
    }

    /// <summary>
    /// The library also has Disabled and Restricted, which this stub lacks.
    /// </summary>
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");

        public static DevicePlatform Create(string name) => new DevicePlatform(name);

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    /// <summary>
    /// Only Desktop is defined, and this stub has no equality operators, unlike the DeviceIdiom of
    /// Xamarin.Essentials.
    /// </summary>
    public readonly struct DeviceIdiom
    {
        private readonly string _name;

        private DeviceIdiom(string name)
        {
            _name = name;
        }

        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");

        public override string ToString() => _name ?? string.Empty;
    }

    public enum EmailBodyFormat
    {
        PlainText,
        Html
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public EmailBodyFormat BodyFormat { get; set; }

        public List<string> To { get; set; } = new List<string>();

        public List<string> Cc { get; set; } = new List<string>();

        public List<string> Bcc { get; set; } = new List<string>();

        public List<EmailAttachment> Attachments { get; set; } = new List<EmailAttachment>();
    }

    public class FileBase
    {
        public FileBase(string fullPath)
            : this(fullPath, null)
        {
        }

        public FileBase(string fullPath, string contentType)
        {
            FullPath = fullPath;
            ContentType = contentType;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }

        public string ContentType { get; }

        public string FileName { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class EmailAttachment : FileBase
    {
        public EmailAttachment(string fullPath)
            : base(fullPath)
        {
        }

        public EmailAttachment(string fullPath, string contentType)
            : base(fullPath, contentType)
        {
        }
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath)
            : base(fullPath)
        {
        }

        public FileResult(string fullPath, string contentType)
            : base(fullPath, contentType)
        {
        }
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public class SmsMessage
    {
        public SmsMessage(string body, string recipient)
            : this(body, new[] { recipient })
        {
        }

        public SmsMessage(string body, IEnumerable<string> recipients)
        {
            Body = body;
            Recipients = recipients?.Where(r => !string.IsNullOrWhiteSpace(r)).ToList() ?? new List<string>();
        }

        public string Body { get; set; }

        public List<string> Recipients { get; set; }
    }

    public class Placemark
    {
        public string CountryName { get; set; }
    }

    /// <summary>
    /// Xamarin.Essentials also has Default, Bicycling and Walking; with only two members here,
    /// Driving has a different numeric value from the library's.
    /// </summary>
    public enum NavigationMode
    {
        None,
        Driving
    }

    public class MapLaunchOptions
    {
        public NavigationMode NavigationMode { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public static class ColorConverters
    {
        /// <summary>
        /// Reads #RGB, #ARGB, #RRGGBB or #AARRGGBB.
        /// </summary>
        public static System.Drawing.Color FromHex(string hex)
        {
            hex = hex?.Trim().TrimStart('#') ?? string.Empty;
            if (hex.Length == 3 || hex.Length == 4)
            {
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            }

            if (hex.Length == 6)
            {
                hex = "FF" + hex;
            }

            if (hex.Length != 8)
            {
                throw new ArgumentException($"'{hex}' is not a hex colour.", nameof(hex));
            }

            return System.Drawing.Color.FromArgb(Convert.ToInt32(hex, 16));
        }
    }
}
