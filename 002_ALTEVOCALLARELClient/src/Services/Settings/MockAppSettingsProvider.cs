/*
 * Serves application settings from local data only. InitializeAppSettings loads per-user setting
 * and group dictionaries from two JSON files in the environment's local storage folder, and all
 * later lookups read those in-memory caches. User edits go to platform preferences under a key
 * prefixed with the environment id. GetSettingValue prefers that stored string when the cached
 * setting allows user edits, and otherwise derives the value through GetSettingDefaultValue.
 * UpdateAppSettings does nothing and reports success, so the caches change only when
 * InitializeAppSettings runs again.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.Licensing.Shared.SyncData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    public class MockAppSettingsProvider : IAppSettingsProvider
    {
        /// <summary>
        /// The file name is the user id plus this suffix; for example, user id "u1" gives
        /// "u1_demo_as.txt".
        /// </summary>
        private const string AppSettingsFileNameExt = "_demo_as.txt";
        private const string AppSettingsGroupsFileNameExt = "_demo_asg.txt";

        private Dictionary<string, AppSettingDTO> _appSettingsCache;
        private Dictionary<string, AppSettingsGroupDTO> _appSettingsGroupsCache;
        /// <summary>
        /// The environment id, set by InitializeAppSettings, prefixes every preference key; for
        /// example, environment "env1" and key "LogCounters" give "env1_LogCounters".
        /// </summary>
        private string _sharedName;

        private readonly IPreferences _preferences;
        private readonly Lazy<ILocalizer> _localizer;
        private readonly Lazy<IAnalyticLogger> _logger;

        public MockAppSettingsProvider(IPreferences preferences, Lazy<IAnalyticLogger> logger, Lazy<Xamarin.Essentials.Interfaces.IConnectivity> connectivity, Lazy<ILocalizer> localizer)
        {
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public AppSettingDTO GetSetting(string key, bool localizeNameAndDescription = false)
        {
            // Before initialization, and for a null key, this returns null instead of throwing.
            if (key == null || _appSettingsCache == null) return null;
            if (_appSettingsCache.TryGetValue(key, out AppSettingDTO setting))
            {
                // Localization writes Name and Description onto the cached object itself, so later
                // calls without localization also see the localized text.
                if (localizeNameAndDescription)
                    _GetLocalizedProperties(setting);
            }
            return setting;
        }

        /// <summary>
        /// A value the user stored for this environment wins, unless the remote setting is not
        /// editable by the user; otherwise the remote (default) value is returned.
        /// </summary>
        public T GetSettingValue<T>(string key, T defaultValue)
        {
            // A null default marks "no user value stored".
            string stored = _preferences.Get($"{_sharedName}_{key}", (string)null);
            // The stored string is used when the cache is not loaded, when the key is absent from
            // it, or when the cached setting is user-editable.
            if (stored != null && (_appSettingsCache == null || !_appSettingsCache.TryGetValue(key, out AppSettingDTO appSetting) || appSetting.IsEditByUser))
            {
                try
                {
                    // Enums are parsed from their name text. Other types use the invariant
                    // culture, matching SetSettingValue; for example, a stored "30" becomes the
                    // int 30.
                    return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), stored) : (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    // A string that cannot be converted is logged and then ignored, so the method
                    // falls through to the default path instead of throwing.
                    _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to read stored AppSetting value, key: {key}.", ex, logPriority: LogPriority.High);
                }
            }

            return GetSettingDefaultValue(key, defaultValue);
        }

        public void SetSettingValue<T>(string key, T value)
        {
            // Written in the invariant culture so that GetSettingValue can parse it back; an enum
            // is stored as its name.
            _preferences.Set($"{_sharedName}_{key}", Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        public T GetSettingDefaultValue<T>(string key, T defaultValue) 
        {
            T value = defaultValue;
            AppSettingDTO appSettingItem = null;
            try
            {
                // If the cache has not been initialized, this throws inside the try block; the
                // catch logs it and the caller's default is returned.
                if (_appSettingsCache.TryGetValue(key, out appSettingItem))
                {
                    if (appSettingItem.AppSettingsConfigType == AppSettingsConfigTypes.SelectList)
                    {
                        // Takes the first option flagged IsSelected. When there is no such option,
                        // or its value is empty, the caller's default stays.
                        var selectedStrValue = appSettingItem.SelectValues?.FirstOrDefault(x => x.IsSelected)?.Value;
                        if (!selectedStrValue.IsNullOrEmpty())
                        {
                            if (typeof(T).IsEnum)
                            {
                                value = (T)Enum.Parse(typeof(T), selectedStrValue);
                            }
                            else
                                value = (T)Convert.ChangeType(selectedStrValue, typeof(T));
                        }
                    }
                    else
                        value = (T)Convert.ChangeType(appSettingItem.Value, typeof(T));
                }
            }
            catch (Exception ex)
            {
                // Failed to get or convert default value for setting
                _logger.Value.Log(AnalyticsName.Error, GetType().Name + ": Error during getting AppSetting default value, key: " + key + (appSettingItem == null ? "" : ", stored default value: " + appSettingItem.Value) + ".", ex, LogPriority.High);
            }

            return value;
        }


        /// <summary>
        /// Builds the list of choices from the enabled options, sorted by Order, and puts the
        /// setting's current Value first if it is missing from them. For example, enabled options
        /// "30" (Order 2) and "15" (Order 1) with Value "60" give [60, 15, 30].
        /// </summary>
        public List<T> GetSettingSelectValues<T>(string key, List<T> defaultValue)
        {
            List<T> appSettingValues = new List<T>();
            List<string> appSettingStrValues = new List<string>();
            var appSetting = GetSetting(key);
            if (appSetting != null && appSetting.AppSettingsConfigType == AppSettingsConfigTypes.SelectList)
            {
                if (appSetting.SelectValues?.Any(x => x.IsEnabled) ?? false)
                {
                    foreach (AppSettingsSelectValueSyncDTO selItem in appSetting.SelectValues.Where(x => x.IsEnabled).OrderBy(x => x.Order).ToList())
                    {
                        appSettingStrValues.Add(selItem.Value);
                    }
                    if (!appSettingStrValues.Contains(appSetting.Value))
                        appSettingStrValues.Insert(0, appSetting.Value);
                }
                else
                    appSettingStrValues.Add(appSetting.Value);
                // No catch here, so an option string that cannot be converted to T throws out of
                // this method.
                appSettingValues.AddRange(appSettingStrValues.Select(str => (T)Convert.ChangeType(str, typeof(T))));
            }
            else // return defaults
                appSettingValues = defaultValue;
            return appSettingValues;
        }

        public AppSettingsGroupDTO GetSettingsGroup(string groupKey, bool localizeNameAndDescription = false)
        {
            // A missing key leaves settingsGroup null, and the localization step below ignores
            // null.
            _appSettingsGroupsCache.TryGetValue(groupKey, out AppSettingsGroupDTO settingsGroup);
            if (localizeNameAndDescription)
                _GetLocalizedProperties(settingsGroup);
            return settingsGroup;
            
        }

        /// <summary>
        /// Copies a sync item into the cached form. For select lists, Value is replaced by the
        /// selected option's value, or by "" when no option is selected.
        /// </summary>
        private static AppSettingDTO _GetAppSetting(AppSettingsItemSyncDTO item)
        {
            AppSettingDTO appSetting = new AppSettingDTO()
            {
                Id = item.Name,
                Order = item.Order,
                Value = item.Value,
                DefaultValue = item.DefaultValue,
                AppSettingsConfigType = item.AppSettingsConfigType,
                IsEditByUser = item.IsEditByUser,
                SelectValues = item.SelectValues,
                ValidationExpression = item.ValidationExpression,
                AppSettingsGroupId = item.AppSettingsGroupName
            };
            if (item.AppSettingsConfigType == AppSettingsConfigTypes.SelectList) // Mark default value
                appSetting.Value = item.SelectValues?.FirstOrDefault(x => x.IsSelected)?.Value ?? "";
            return appSetting;
        }

        private void _GetLocalizedProperties(AppSettingDTO setting)
        {
            if (setting == null) return;
            // Text keys follow the setting id; for example, "LogCounters" looks up
            // "Stg_LogCounters" and "Stg_Desc_LogCounters".
            setting.Name = _localizer.Value.GetText($"Stg_{setting.Id}");
            setting.Description = _localizer.Value.GetText($"Stg_Desc_{setting.Id}");
        }

        private void _GetLocalizedProperties(AppSettingsGroupDTO group)
        {
            if (group == null) return;
            group.Name = _localizer.Value.GetText($"Stg_{group.Id}");
            group.Description = _localizer.Value.GetText($"Stg_Desc_{group.Id}");
            // Localizing a group also localizes every setting it contains.
            foreach (var setting in group.AppSettings)
                _GetLocalizedProperties(setting);
        }

        public async Task InitializeAppSettings(Interfaces.ILocalEnvironment localEnvironment)
        {
            Ensure.NotNull(localEnvironment, null);
            Ensure.NotNull(localEnvironment.AppSettingsInfo, null);
            // Both caches are reset to empty first. A missing, blank or unreadable file therefore
            // leaves an empty cache, and data from a previously initialized environment is
            // dropped.
            _appSettingsCache = new Dictionary<string, AppSettingDTO>();
            _appSettingsGroupsCache = new Dictionary<string, AppSettingsGroupDTO>();
            // Set before any await so that preference keys use the new environment from here on.
            _sharedName = localEnvironment.Id;

            // Try to read app settings from file which is user specific
            try
            {
                var fullPath = await _GetAppSettingsLocalFileFullPath(localEnvironment);
                if (File.Exists(fullPath))
                {
                    string appSettingsStr = File.ReadAllText(fullPath);
                    if (!appSettingsStr.IsNullOrWhiteSpace())
                    {
                        _appSettingsCache = JsonConvert.DeserializeObject<Dictionary<string, AppSettingDTO>>(appSettingsStr);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the groups file is still attempted.
                _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to init app setting file for {localEnvironment.Id}", ex, LogPriority.High);
            }

            // Try to read group app settings from file which is user specific
            try
            {
                var fullPath = await _GetAppSettingsGroupsLocalFileFullPath(localEnvironment);
                if (File.Exists(fullPath))
                {
                    string appSettingsGroupsStr = File.ReadAllText(fullPath);
                    if (!appSettingsGroupsStr.IsNullOrWhiteSpace())
                    {
                        _appSettingsGroupsCache = JsonConvert.DeserializeObject<Dictionary<string, AppSettingsGroupDTO>>(appSettingsGroupsStr);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to init app setting file for {localEnvironment.Id}", ex, LogPriority.High);
            }
        }

        public Task<FluentResults.Result<bool>> UpdateAppSettings(Interfaces.ILocalEnvironment localEnvironment, bool force = false)
        {
            // Reports success without contacting anything; force has no effect.
            return Task.FromResult(FluentResults.Result.Ok<bool>(true));
        }

        private string _GetAppSettingsCacheFileName(Interfaces.ILocalEnvironment localEnvironment)
        {
            // A null UserId yields just the suffix, "_demo_as.txt".
            return $"{localEnvironment?.UserId}{AppSettingsFileNameExt}";
        }

        private string _GetAppSettingsGroupsCacheFileName(Interfaces.ILocalEnvironment localEnvironment)
        {
            return $"{localEnvironment?.UserId}{AppSettingsGroupsFileNameExt}";
        }

        private async Task<string> _GetAppSettingsLocalFileFullPath(Interfaces.ILocalEnvironment localEnvironment)
        {
            return Path.Combine((await localEnvironment.GetLocalStorageRootFolderAsync()).Path, _GetAppSettingsCacheFileName(localEnvironment));
        }

        private async Task<string> _GetAppSettingsGroupsLocalFileFullPath(Interfaces.ILocalEnvironment localEnvironment)
        {
            return Path.Combine((await localEnvironment.GetLocalStorageRootFolderAsync()).Path, _GetAppSettingsGroupsCacheFileName(localEnvironment));
        }

        /// <summary>
        /// Serializes both caches to the same paths InitializeAppSettings reads from, overwriting
        /// any existing files.
        /// </summary>
        private async Task _SaveAppSettingsToLocalFilesAsync(Interfaces.ILocalEnvironment localEnvironment)
        {
            // Save app settings file which is user specific
            {
                string appSettingsStr = JsonConvert.SerializeObject(_appSettingsCache);
                File.WriteAllText(await _GetAppSettingsLocalFileFullPath(localEnvironment), appSettingsStr);
            }

            // Save groups app settings file which is user specific
            {
                string appSettingsGroupsStr = JsonConvert.SerializeObject(_appSettingsGroupsCache);
                File.WriteAllText(await _GetAppSettingsGroupsLocalFileFullPath(localEnvironment), appSettingsGroupsStr);
            }

        }

    }
}
