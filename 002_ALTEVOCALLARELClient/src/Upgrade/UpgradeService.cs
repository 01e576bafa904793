/*
 * Tracks the app version across runs and drives upgrades through the registered upgrade providers.
 * Preferences store the last run version and the time of the last update reminder, and
 * CurrentVersion is parsed once from the app info. Store version checks go through the platform
 * version info and are limited to one per 24 hours by the reminder time. PushOldDataContextAsync
 * builds the previous version's data context and pushes its pending offline sync operations.
 * PreUpgradeAsync and PostUpgradeAsync run each matching provider's first or last hook in
 * ascending version order, stopping at the first exception with a failed Result.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices;
using Xamarin.Essentials.Interfaces;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class UpgradeService : IUpgradeService
    {
        /// <summary>
        /// Preference key for LastRunAppVersion, stored as an object rather than a plain value.
        /// </summary>
        private static readonly string _lastRunAppVersionKey = "LastRunAppVersion";
        /// <summary>
        /// Minimum gap between store version checks, used by _IsTimeToCheckVersion.
        /// </summary>
        private static double _hoursBetweenReminds = 24;
        private static double _minutesBetweenReminds = 5;

        /// <summary>
        /// Store version cached by HasToRemindNewVersionInStoreAsync; it stays null until that
        /// method has fetched one.
        /// </summary>
        private VersionCode _storeVersion;
        private List<IUpgradeProvider> _upgradeProviders;
        private readonly IAppInfo _appInfo;
        private readonly IAnalyticLogger _logger;
        private readonly IPreferencesExtended _preferences;
        private readonly IVersionInfo _platformVersionInfo;
        private readonly IConnectivity _connectivity;
        private readonly IMobileServiceClientFactory _clientFactory;

        /// <summary>
        /// Parsed lazily by CurrentVersion and reused afterwards.
        /// </summary>
        private VersionCode _currentVersion;

        public UpgradeService(IAppInfo appInfo, IPreferencesExtended preferences, IAnalyticLogger logger, IVersionInfo versionInfo, IConnectivity connectivity, IMobileServiceClientFactory clientFactory, List<IUpgradeProvider> updateProviders)
        {
            _appInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _platformVersionInfo = versionInfo ?? throw new ArgumentNullException(nameof(versionInfo));
            _connectivity = connectivity ?? throw new ArgumentNullException(nameof(connectivity));
            _clientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
            // Copies the injected providers into a list of its own, so later changes to the
            // caller's list do not change which providers run.
            _upgradeProviders = new List<IUpgradeProvider>();
            _upgradeProviders.AddRange(updateProviders);
        }

        public VersionCode LastRunAppVersion
        {
            // Returns VersionCode.Zero when nothing is stored, which IsFirstAppStart reads as a
            // first start.
            get => _preferences.GetObject(_lastRunAppVersionKey, VersionCode.Zero);
            set => _preferences.SetObject(_lastRunAppVersionKey, value);
        }

        public DateTime LastRemindForUpdate
        {
            // The MinValue default puts the last reminder far in the past, so the first check is
            // due at once.
            get => _preferences.Get("LastRemindForUpdate", DateTime.MinValue);
            set => _preferences.Set("LastRemindForUpdate", value);
        }

        public VersionCode CurrentVersion
        {
            get
            {
                if (_currentVersion == null)
                {
                    _currentVersion = new VersionCode(_appInfo.VersionString);
                }

                return _currentVersion;
            }
        }
        public bool IsFirstAppStart => LastRunAppVersion == VersionCode.Zero;

        /// <summary>
        /// Is false on a first start even though Zero is lower than any version. Otherwise, for
        /// example, last run 2.38.0 with current 2.40.0 gives true, and the same version gives
        /// false.
        /// </summary>
        public bool ShouldUpgrade => IsFirstAppStart ? false : LastRunAppVersion < CurrentVersion;

        public async Task<VersionCode> GetStoreVersionAsync()
        {
            // Fetches fresh when nothing is cached, the cache is Zero, or a check is due. The
            // fresh value is returned but not stored in _storeVersion.
            if (_storeVersion == null || _storeVersion == VersionCode.Zero || _IsTimeToCheckVersion())
            {
                return await _platformVersionInfo.GetLatestVersion();
            }

            return _storeVersion;
        }

        public Task OpenAppInStoreAsync() => _platformVersionInfo.OpenAppInStore();

        public async Task<bool> HasToRemindNewVersionInStoreAsync()
        {
            // Without a due check or an internet connection it returns false without calling the
            // store.
            if (_IsTimeToCheckVersion() && _connectivity.HasInternet())
            {
                try
                {
                    // Cached here so GetStoreVersionAsync can return it while the 24-hour gap
                    // lasts.
                    _storeVersion = await _platformVersionInfo.GetLatestVersion();
                    if (CurrentVersion < _storeVersion)
                    {
                        // Stamping the current time holds off further reminders for 24 hours.
                        LastRemindForUpdate = DateTime.Now;
                        return true;
                    }
                    else
                    {
                        // Resetting to MinValue keeps the check due, so the next call asks the
                        // store again.
                        LastRemindForUpdate = DateTime.MinValue;
                        return false;
                    }
                }
                catch (VersionInfoException)
                {
                    return false;
                }
            }
            return false;
        }

        public async Task<Result> PreUpgradeAsync(VersionCode initialVersion)
        {
            // Providers come from GetUpdateProviders, ascending. The first exception stops the
            // loop, so later providers are skipped; the finally block still logs the end for the
            // failing provider.
            _logger.Log(AnalyticsName.PreUpgrade, $"Pre upgrade from {initialVersion} to {CurrentVersion} started.");

            foreach (var provider in GetUpdateProviders(initialVersion))
            {
                _logger.Log(AnalyticsName.PreUpgrade, $"Pre upgrade for {provider.ValidFor} started.");
                try
                {
                    await provider.UpgradeFirstAsync();
                }
                catch (Exception ex)
                {
                    return Result.Fail(new PreActionUpgradeError(initialVersion).CausedBy(ex)).Log(AnalyticsName.PreUpgrade, LogLevel.Information);
                }
                finally
                {
                    _logger.Log(AnalyticsName.PreUpgrade, $"pre upgrade for {provider.ValidFor} ended.");
                }
            }

            _logger.Log(AnalyticsName.PreUpgrade, $"Pre upgrade from {initialVersion} to {CurrentVersion} ended.");
            return Result.Ok();
        }

        public async Task<Result> PostUpgradeAsync(VersionCode initialVersion)
        {
            // Same flow as PreUpgradeAsync, but it calls UpgradeLastAsync and reports
            // PostActionUpgradeError.
            _logger.Log(AnalyticsName.PostUpgrade, $"Post upgrade from {initialVersion} to {CurrentVersion} started.");

            foreach (var provider in GetUpdateProviders(initialVersion))
            {
                _logger.Log(AnalyticsName.PostUpgrade, $"Post upgrade for {provider.ValidFor} started.");
                try
                {            
                    await provider.UpgradeLastAsync();
                }
                catch (Exception ex)
                {
                    return Result.Fail(new PostActionUpgradeError(initialVersion).CausedBy(ex)).Log(AnalyticsName.PostUpgrade, LogLevel.Information);
                }
                finally
                {
                    _logger.Log(AnalyticsName.PostUpgrade, $"Post upgrade for {provider.ValidFor} ended.");
                }
            }

            _logger.Log(AnalyticsName.PostUpgrade, $"Post upgrade from {initialVersion} to {CurrentVersion} ended.");
            return Result.Ok();
        }

        public async Task<Result> PushOldDataContextAsync(VersionCode initialVersion)
        {
            _logger.Log(AnalyticsName.PushOldDataContext, $"Pushing old datacontext for {initialVersion}.");

            // Obtained outside the try block, so a failure here throws instead of returning a
            // failed Result.
            var client = await _clientFactory.GetInstanceAsync();
            bool contextIntitialized = false;
            try
            {
                // Picks the lowest provider with the same major and minor as initialVersion and
                // ignores the patch; for example, 2.38.4 selects the 2.38.0 provider.
                var provider = _upgradeProviders.Where(t => t.ValidFor.Major == initialVersion.Major && t.ValidFor.Minor == initialVersion.Minor)
                    .OrderBy(x => x.ValidFor)
                    .FirstOrDefault();

                if (provider is null)
                {
                    _logger.Log(AnalyticsName.PushOldDataContext, $"No upgrade provider for {initialVersion}.");
                    return Result.Fail(new OldDataContextIsNotSpecifiedError(initialVersion));
                }

                var result = await provider.InitDataContextAsync();
                if (result.IsFailed)
                {
                    // The provider's failure is returned unchanged; the store is not disposed
                    // because no context was initialized.
                    return result;
                }

                _logger.Log(AnalyticsName.PushOldDataContext, $"Old datacontext initialized for {initialVersion}.");
                contextIntitialized = true;
                // Pushes only when the offline sync context holds pending operations; a count of
                // zero skips the push.
                var count = client.SyncContext.PendingOperations;
                if (count > 0)
                {
                    await client.SyncContext.PushAsync(CancellationToken.None);
                    _logger.Log(AnalyticsName.PushOldDataContext, $"Old datacontext pushed for {initialVersion} with {count} pending operations.");
                }

            }
            catch (Exception ex)
            {
                return Result.Fail(new PushDataChangeUpgradeError(initialVersion).CausedBy(ex)).Log(AnalyticsName.PushOldDataContext, LogLevel.Information);
            }
            finally
            {
                if (contextIntitialized)
                {
                    // Disposes the sync store only after a successful context initialization,
                    // whether or not the push then failed.
                    client.SyncContext.Store.Dispose();
                }
            }

            _logger.Log(AnalyticsName.PushOldDataContext, $"Push datacontext finished for {initialVersion}.");

            return Result.Ok();
        }

        /// <summary>
        /// Due when at least 24 hours have passed since LastRemindForUpdate.
        /// </summary>
        private bool _IsTimeToCheckVersion() => (DateTime.Now - LastRemindForUpdate).TotalHours >= _hoursBetweenReminds;

        private List<IUpgradeProvider> GetUpdateProviders(VersionCode initialVersion)
        {
            // Drops the patch so the provider for the starting minor version is included; for
            // example, 2.37.5 becomes 2.37.0.
            var ver = new VersionCode(initialVersion.Major, initialVersion.Minor, 0);
            // Range from the initial major.minor.0 up to but excluding CurrentVersion. For
            // example, from 2.37.5 to 2.40.0 it selects 2.37, 2.38 and 2.39, but not 2.40.
            return _upgradeProviders.Where(t => t.ValidFor >= ver && t.ValidFor < CurrentVersion)
                .OrderBy(x => x.ValidFor)
                .ToList();
        }
    }

}
