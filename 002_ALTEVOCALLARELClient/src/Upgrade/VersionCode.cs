/*
 * Wraps System.Version so app versions compare by value with operators, and an absent build or
 * revision counts as 0. Comparison, equality and hashing all go through the normalized form, so
 * they agree with each other. A null sorts below any instance.
 */
using System;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// An app version (major.minor.build[.revision]); stored and read as its text.
    /// </summary>
    [TypeConverter(typeof(VersionCodeConverter))]
    public class VersionCode : IComparable<VersionCode>
    {
        public static VersionCode Zero => new VersionCode(0, 0, 0);

        private readonly Version _version;

        public VersionCode(string versionCode)
        {
            // Version.Parse throws on null or malformed text, such as "2" with only one part, so
            // bad input fails here.
            _version = Version.Parse(versionCode);
        }

        public VersionCode(int major, int minor, int build)
        {
            _version = new Version(major, minor, build);
        }

        public VersionCode(int major, int minor, int build, int revision)
        {
            _version = new Version(major, minor, build, revision);
        }

        public int Major => _version.Major;
        public int Minor => _version.Minor;

        public int CompareTo(VersionCode other) => other is null ? 1 : _Normalize(_version).CompareTo(_Normalize(other._version));

        public override bool Equals(object obj) => obj is VersionCode other && CompareTo(other) == 0;

        public override int GetHashCode() => _Normalize(_version).GetHashCode();

        /// <summary>
        /// Returns the text as parsed or built, without normalizing: new VersionCode(2, 28, 0)
        /// prints 2.28.0.
        /// </summary>
        public override string ToString() => _version.ToString();

        public static bool operator ==(VersionCode a, VersionCode b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(VersionCode a, VersionCode b) => !(a == b);
        public static bool operator <(VersionCode a, VersionCode b) => Compare(a, b) < 0;
        public static bool operator >(VersionCode a, VersionCode b) => Compare(a, b) > 0;
        public static bool operator <=(VersionCode a, VersionCode b) => Compare(a, b) <= 0;
        public static bool operator >=(VersionCode a, VersionCode b) => Compare(a, b) >= 0;

        private static int Compare(VersionCode a, VersionCode b) => a is null ? (b is null ? 0 : -1) : a.CompareTo(b);

        // A missing revision counts as 0, so 2.28.0 and 2.28.0.0 are the same version.
        private static Version _Normalize(Version v) => new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
    }
}
