/*
 * Decides whether the running device's operating system version lies inside a supported range.
 * EnvironmentCheckerService reads the platform and version from Xamarin.Essentials DeviceInfo and
 * asks EnvironmentVersionStorage for the matching range entry. It trims the version according to
 * that entry's flags, compares it with the entry's bounds, and returns a FluentResults failure
 * with a localized message when the version falls outside. Devices whose platform has no entry
 * always pass. ShouldDisplayInitMessage gates the check behind a flag held by the local
 * environment service and clears that flag after checking, while IsInvalidVersion runs the check
 * anew on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Essentials;

using ALTEVO.CALLAREL.Client.Interfaces;

using FluentResults;

namespace ALTEVO.CALLAREL.Client.Services.SystemRequirements
{
    public class EnvironmentCheckerService : IEnvironmentChecker
    {
        private readonly ILocalizer _localizer;
        private readonly ILocalEnvironmentService _localEnvironmentService;

        /// <summary>
        /// Runs the full check on every read and ignores the display flag, so it keeps reporting a
        /// mismatch after ShouldDisplayInitMessage has cleared the flag.
        /// </summary>
        public bool IsInvalidVersion => this.IsValidVersion ().IsFailed;

        public EnvironmentCheckerService (ILocalizer localizer, ILocalEnvironmentService localEnvironmentService)
        {
            this._localizer = localizer;
            this._localEnvironmentService = localEnvironmentService;
        }

        private void StopDisplayingEnvironmentCheckDialog()
        {
            this._localEnvironmentService.UpdateCanDisplayEnvironmentCheckDialogValue (false);
        }

        /// <summary>
        /// Returns the check result only while the environment's CanDisplayEnvironmentCheckDialog
        /// flag is set. The flag is cleared after the check whatever its outcome, so later calls
        /// return Ok.
        /// </summary>
        public Result ShouldDisplayInitMessage ()
        {
            if (!this._localEnvironmentService.CurrentEnvironment.CanDisplayEnvironmentCheckDialog)
            {
                return Result.Ok ();
            }

            Result result = this.IsValidVersion ();
            this.StopDisplayingEnvironmentCheckDialog ();

            return result;
        }

        public Result IsValidVersion ()
        {
            var platform = DeviceInfo.Platform;
            var version = DeviceInfo.Version;

            EnvironmentVersionStorage environmentVersionStorage = new ();
            // For UWP the entry is chosen by whether the build falls in the Windows 10 or Windows
            // 11 range. A null entry means the platform is not checked, and the version is
            // accepted.
            EnvironmentVersionStorageEntry? envEntry = environmentVersionStorage.GetEntryFor (platform, version);

            if (envEntry == null)
            {
                return Result.Ok ();
            }

            // Trimming matters for the comparison: System.Version ranks a version with a revision
            // above the same version without one. So 10.0.19045.3803, reduced to 10.0.19045,
            // equals the Windows 10 entry's bounds, while left whole it would exceed the maximum.
            var processedVersion = this.ProcessVersion (version, envEntry.IgnoreMinorVersion, envEntry.IgnoreBuild);

            // Bounds are inclusive. With ignoreMinorVersion, iOS 18.2 becomes 18.0, equals the
            // maximum and passes.
            if ((envEntry.MinVersion != null && envEntry.MinVersion > processedVersion) ||
                (envEntry.MaxVersion != null && envEntry.MaxVersion < processedVersion))
            {
                // The message arguments are the device's untrimmed version followed by the minimum
                // and maximum, each formatted for the platform.
                return Result.Fail (_localizer.GetText ("Err_OsVersionMismatch", GetDisplayVersion (version, platform), GetDisplayVersion (envEntry.MinVersion, platform), GetDisplayVersion (envEntry.MaxVersion, platform)));
            }

            return Result.Ok ();
        }

        /// <summary>
        /// iOS versions show the major number only, so 14.0 becomes "14". Other platforms show
        /// every defined component.
        /// </summary>
        private string GetDisplayVersion (Version version, DevicePlatform platform)
        {
            string retVal = version.ToString ();

            if (platform == DevicePlatform.iOS)
            {
                retVal = version.ToString (1);
            }

            return retVal;
        }

        /// <summary>
        /// Rebuilds the version from only the components the entry compares; System.Version reports
        /// an undefined build or revision as -1, which the non-negative checks filter out. With
        /// ignoreMinorVersion, 17.4.1 becomes 17.0; with ignoreBuild, 10.0.19045 becomes 10.0; with
        /// neither, 10.0.19045.3803 becomes 10.0.19045, so the revision is always dropped.
        /// </summary>
        private Version ProcessVersion (Version version, bool ignoreMinorVersion, bool ignoreBuild)
        {
            if (ignoreMinorVersion)
            {
                if (version.Major >= 0)
                {
                    return new Version(version.Major, 0);
                }

                return new Version (0, 0);
            }

            if (ignoreBuild)
            {
                if (version.Major >= 0 && version.Minor >= 0)
                {
                    return new Version (version.Major, version.Minor);
                }
                else if (version.Major >= 0)
                {
                    return new Version (version.Major, 0);
                }

                return new Version (0, 0);
            }

            if (version.Major >= 0 && version.Minor >= 0 && version.Build >= 0)
            {
                return new Version (version.Major, version.Minor, version.Build);
            }
            else if (version.Major >= 0 && version.Minor >= 0)
            {
                return new Version (version.Major, version.Minor);
            }
            else if (version.Major >= 0)
            {
                return new Version (version.Major, 0);
            }

            return new Version (0, 0);
        }
    }

    internal class EnvironmentVersionStorage
    {
        /// <summary>
        /// Build number at which UWP versions count as Windows 11. It classifies both the device
        /// version and the stored entries.
        /// </summary>
        public const int Windows11Delimiter = 22000;

        /// <summary>
        /// Ranges per platform, rebuilt on each call. The first UWP entry has equal bounds, so it
        /// accepts only Windows 10 build 19045; the second accepts Windows 11 builds 22000 through
        /// 22631.
        /// </summary>
        private IList<EnvironmentVersionStorageEntry> GetEntries ()
        {
            return new List<EnvironmentVersionStorageEntry> ()
            {
                new EnvironmentVersionStorageEntry (DevicePlatform.UWP, new Version (10, 0, 19045), new Version (10, 0, 19045)),
                new EnvironmentVersionStorageEntry (DevicePlatform.UWP, new Version (10, 0, Windows11Delimiter), new Version (10, 0, 22631)),

                new EnvironmentVersionStorageEntry (DevicePlatform.Android, new Version (10, 0), new Version (15, 0)),

                new EnvironmentVersionStorageEntry (DevicePlatform.iOS, new Version (14, 0), new Version (18, 0), ignoreMinorVersion: true),
            };
        }

        public EnvironmentVersionStorageEntry? GetEntryFor (DevicePlatform platform, Version version)
        {
            if (platform == DevicePlatform.UWP)
            {
                // Example: build 22631 gives true and selects the second UWP entry; build 19045
                // gives false and selects the first.
                bool isWin11 = version.Build >= EnvironmentVersionStorage.Windows11Delimiter ? true : false;
                return this.GetEntries ().FirstOrDefault (x => x.Platform == platform && x.IsWindows11 == isWin11);
            }

            // Non-UWP platforms take their first listed entry, and any platform not listed yields
            // null.
            return this.GetEntries ().FirstOrDefault (x => x.Platform == platform);
        }
    }

    internal class EnvironmentVersionStorageEntry
    {
        public EnvironmentVersionStorageEntry(DevicePlatform platform, Version minVersion, Version maxVersion, bool ignoreMinorVersion = false, bool ignoreBuild = false)
        {
            this.Platform = platform;
            this.MinVersion = minVersion;
            this.MaxVersion = maxVersion;
            this.IgnoreMinorVersion = ignoreMinorVersion;
            this.IgnoreBuild = ignoreBuild;
        }

        public DevicePlatform Platform { get; }
        public Version MinVersion { get; }
        public Version MaxVersion { get; }
        public bool IgnoreBuild { get; }
        public bool IgnoreMinorVersion { get; }
        /// <summary>
        /// True for UWP entries where either bound reaches the Windows 11 build, so the 19045 entry
        /// gives false and the 22000 entry gives true, matching the test GetEntryFor applies to the
        /// device.
        /// </summary>
        public bool IsWindows11 { get => this.Platform == DevicePlatform.UWP && (this.MaxVersion.Build >= EnvironmentVersionStorage.Windows11Delimiter || this.MinVersion.Build >= EnvironmentVersionStorage.Windows11Delimiter); } 
    }
}
