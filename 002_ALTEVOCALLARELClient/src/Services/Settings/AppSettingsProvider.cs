/*
 * Keeps one environment's app settings in two in-memory dictionaries, settings by id and setting
 * groups by id, and answers typed lookups from them. InitializeAppSettings has to run first: it
 * sets the environment prefix for stored user values and reloads both dictionaries from per-user
 * JSON files in local storage. UpdateAppSettings fetches settings from the license service when
 * forced or when the local and remote timestamps differ, rebuilds both dictionaries and writes
 * them back to those files. Value reads weigh a user value kept in preferences, the cached remote
 * value and the caller's default. Localized names and descriptions are looked up on request and
 * written onto the cached objects.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using WELDAVIK.Licensing.Client;
using WELDAVIK.Licensing.Shared.SyncData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials.Interfaces;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Services.Settings
{
    /// <summary>
    /// Service to get app settings by merging user group/custom and remote environment app settings.
    /// </summary>
    public class AppSettingsProvider : IAppSettingsProvider
    {
        /// <summary>
        /// Suffixes appended to the environment's UserId to name the two local JSON files; a user
        /// id "u1" gives "u1_as.txt" for settings and "u1_asg.txt" for groups.
        /// </summary>
        private const string AppSettingsFileNameExt = "_as.txt";
        private const string AppSettingsGroupsFileNameExt = "_asg.txt";

        /// <summary>
        /// Settings by id, filled from file or by UpdateAppSettings; null until
        /// InitializeAppSettings runs, and until then lookups give null or the caller's default.
        /// </summary>
        private Dictionary<string, AppSettingDTO> _appSettingsCache;
        /// <summary>
        /// Groups by id; in groups built by UpdateAppSettings, settings of groups not tagged Custom
        /// are the same objects as those in the settings dictionary.
        /// </summary>
        private Dictionary<string, AppSettingsGroupDTO> _appSettingsGroupsCache;

        /// <summary>
        /// Environment id used as prefix of every preference key, so user values are kept per
        /// environment: id "e1" and key "K" map to "e1_K". While it is still null, the
        /// interpolation leaves it empty and the key becomes "_K".
        /// </summary>
        private string _sharedName;

        private readonly IPreferences _preferences;
        private readonly ILicenseServiceClient _licenseServiceClient;
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Lazy, so the logger is resolved only when something is first logged.
        /// </summary>
        private readonly Lazy<IAnalyticLogger> _logger;

        #region Constructors

        public AppSettingsProvider(
            IPreferences preferences,
            Lazy<IAnalyticLogger> logger,
            ILocalizer localizer,
            ILicenseServiceClient licenseServiceClient)
        {
            _licenseServiceClient = licenseServiceClient ?? throw new ArgumentNullException(nameof(licenseServiceClient));
            _preferences = preferences ?? throw new ArgumentNullException(nameof(preferences));
            _localizer = localizer ?? throw new AggregateException(nameof(localizer));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the cached instance itself, so localizing writes Name and Description onto the
        /// cached object and later calls see them too; a missing key returns null.
        /// </summary>
        public AppSettingDTO? GetSetting(string key, bool localizeNameAndDescription = false)
        {
            if (key == null || _appSettingsCache == null)
            {
                return null;
            }

            if (_appSettingsCache.TryGetValue(key, out AppSettingDTO? appSetting))
            {
                if (localizeNameAndDescription)
                {
                    _GetLocalizedProperties(appSetting);
                }
            }
            return appSetting;
        }

        public AppSettingsGroupDTO? GetSettingsGroup(string groupKey, bool localizeNameAndDescription = false)
        {
            // As in GetSetting, a null key or an uninitialized cache gives null. A
            // miss leaves the group null, and the localization helper then ignores it.
            if (groupKey == null || _appSettingsGroupsCache == null)
            {
                return null;
            }

            _appSettingsGroupsCache.TryGetValue(groupKey, out AppSettingsGroupDTO? appSettingsGroup);

            if (localizeNameAndDescription)
            {
                _GetLocalizedProperties(appSettingsGroup);
            }

            return appSettingsGroup;
        }

        /// <summary>
        /// Builds the option list of a SelectList setting: enabled options sorted by Order, with
        /// the current value put first if it is not among them. Enabled options "B" (Order 1) and
        /// "A" (Order 2) with current value "C" give ["C", "B", "A"]. A missing key, another config
        /// type or a failed conversion of any entry gives defaultValue.
        /// </summary>
        public List<T>? GetSettingSelectValues<T>(string key, List<T>? defaultValue)
        {
            List<T>? res = new List<T>();

            List<string> values = new List<string>();
            AppSettingDTO? appSetting = GetSetting(key, false);
            if (appSetting != null)
            {
                if (appSetting.AppSettingsConfigType == AppSettingsConfigTypes.SelectList)
                {
                    if (appSetting.SelectValues?.Any(x => x.IsEnabled) == true)
                    {
                        foreach (var selType in appSetting.SelectValues
                            .Where(x => x.IsEnabled)
                            .OrderBy(x => x.Order).ToList())
                        {
                            values.Add(selType.Value);
                        }

                        if (!values.Contains(appSetting.Value))
                        {
                            values.Insert(0, appSetting.Value);
                        }
                    }
                    else
                    {
                        // With no enabled option, the list holds just the current value.
                        _logger.Value.Log(AnalyticsName.AppSettings, $"There are no enabled {nameof(appSetting.SelectValues)} for key <{key}>.");
                        values.Add(appSetting.Value);
                    }

                    if (values.IsNullOrEmpty())
                    {
                        res = defaultValue;
                    }
                    else
                    {
                        try
                        {
                            // Converts with the current culture; one entry that does not convert
                            // drops the whole list in favour of defaultValue.
                            res.AddRange(values.Select(str => (T)Convert.ChangeType(str, typeof(T))));
                        }
                        catch (Exception ex)
                        {
                            _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to get SelectValues for key <{key}>", ex, logPriority: LogPriority.High);
                            res = defaultValue;
                        }
                    }
                }
                else
                {
                    res = defaultValue;
                }
            }
            else
            {
                res = defaultValue;
            }

            return res;
        }

        /// <summary>
        /// A value the user stored for this environment wins, unless the remote setting is not
        /// editable by the user; otherwise the remote (default) value is returned.
        /// </summary>
        public T GetSettingValue<T>(string key, T defaultValue)
        {
            // Reads the raw string written by SetSettingValue; null means the user never stored
            // one for this environment.
            string stored = _preferences.Get($"{_sharedName}_{key}", (string)null);
            // The stored value also counts when there is no cache yet or the key is not cached.
            if (stored != null && (_appSettingsCache == null || !_appSettingsCache.TryGetValue(key, out AppSettingDTO appSetting) || appSetting.IsEditByUser))
            {
                try
                {
                    // Enums are parsed from their name or number string; other types use the
                    // invariant culture, matching how SetSettingValue wrote them.
                    return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), stored) : (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    // A stored value that no longer converts is logged and ignored, and the remote
                    // default is used instead.
                    _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to read stored AppSetting value, key: {key}.", ex, logPriority: LogPriority.High);
                }
            }

            return GetSettingDefaultValue(key, defaultValue);
        }

        public void SetSettingValue<T>(string key, T value)
        {
            // Written with the invariant culture so a value such as 1.5 reads back the same under
            // any device culture; an enum is written as its name.
            _preferences.Set($"{_sharedName}_{key}", Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Gives the remote value and ignores any user value: for a SelectList the option marked
        /// selected, parsed as an enum if T is one, otherwise the setting's Value. An uncached key
        /// or an empty selection keeps defaultValue.
        /// </summary>
        public T? GetSettingDefaultValue<T>(string key, T? defaultValue)
        {
            T? res = defaultValue;

            AppSettingDTO? appSetting = null;
            try
            {
                // Any exception here, including one from a cache InitializeAppSettings has not yet
                // created or from a value that does not convert, is logged and defaultValue
                // returned.
                if (_appSettingsCache.TryGetValue(key, out appSetting))
                {
                    if (appSetting.AppSettingsConfigType == AppSettingsConfigTypes.SelectList)
                    {
                        string? value = appSetting.SelectValues?.FirstOrDefault(x => x.IsSelected)?.Value;
                        if (!value.IsNullOrEmpty())
                        {
                            if (typeof(T).IsEnum)
                            {
                                res = (T)Enum.Parse(typeof(T), value);
                            }
                            else
                            {
                                res = (T)Convert.ChangeType(value, typeof(T));
                            }
                        }
                    }
                    else
                    {
                        // Converts with the current culture; a null Value gives null for reference
                        // types and throws for value types, which the catch turns into
                        // defaultValue.
                        res = (T)Convert.ChangeType(appSetting.Value, typeof(T));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to get default AppSetting value, key: {key}{(appSetting == null ? "" : $", stored default value: {appSetting.Value}")}.", ex, logPriority: LogPriority.High);
            }
            return res;
        }

        #region Private

        /// <summary>
        /// Maps a sync item from the license service to the cached form; the item's Name becomes
        /// the Id used as dictionary key and as localization key.
        /// </summary>
        private static AppSettingDTO _GetAppSetting(AppSettingsItemSyncDTO item)
        {
            AppSettingDTO res = new AppSettingDTO()
            {
                Id = item.Name,
                Order = item.Order,
                Value = item.Value,
                DefaultValue = item.DefaultValue,
                AppSettingsConfigType = item.AppSettingsConfigType,
                IsEditByUser = item.IsEditByUser,
                SelectValues = item.SelectValues,
                ValidationExpression = item.ValidationExpression,
                AppSettingsGroupId = item.AppSettingsGroupName,
            };

            if (item.AppSettingsConfigType == AppSettingsConfigTypes.SelectList)
            {
                // For a SelectList, Value becomes the selected option's value, or empty when none
                // is selected, so GetSetting reports the current selection.
                res.Value = item.SelectValues?.FirstOrDefault(x => x.IsSelected)?.Value ?? "";
            }

            return res;
        }

        /// <summary>
        /// Localization keys are "Stg_" plus the Id for the name and "Stg_Desc_" plus the Id for
        /// the description; Id "Volume" uses "Stg_Volume" and "Stg_Desc_Volume".
        /// </summary>
        private void _GetLocalizedProperties(AppSettingDTO? setting)
        {
            if (setting == null)
            {
                return;
            }

            setting.Name = _localizer.GetText($"Stg_{setting.Id}");
            setting.Description = _localizer.GetText($"Stg_Desc_{setting.Id}");
        }

        /// <summary>
        /// Localizes the group and then each of its settings, which also updates the objects
        /// GetSetting returns where they are shared.
        /// </summary>
        private void _GetLocalizedProperties(AppSettingsGroupDTO? group)
        {
            if (group == null)
            {
                return;
            }

            group.Name = _localizer.GetText($"Stg_{group.Id}");
            group.Description = _localizer.GetText($"Stg_Desc_{group.Id}");

            foreach (AppSettingDTO setting in group.AppSettings)
            {
                _GetLocalizedProperties(setting);
            }
        }

        /// <summary>
        /// Get environment stored app settings
        /// </summary>
        public async Task InitializeAppSettings(ILocalEnvironment localEnvironment)
        {
            Ensure.NotNull(localEnvironment);
            Ensure.NotNull(localEnvironment.AppSettingsInfo);

            // Both dictionaries are replaced by empty ones before loading, so a missing, blank or
            // unreadable file leaves its dictionary empty rather than holding the previous
            // environment's data.
            _appSettingsCache = new Dictionary<string, AppSettingDTO>();
            _appSettingsGroupsCache = new Dictionary<string, AppSettingsGroupDTO>();

            // Set before loading so preference keys switch to the new environment even if both
            // files fail.
            _sharedName = localEnvironment.Id;

            //  Application settings
            try
            {
                // The two files load independently: a failure on the settings file is logged and
                // the groups file is still tried.
                string appSettingsFileFullPath = await _GetAppSettingsLocalFileFullPath(localEnvironment);
                if (File.Exists(appSettingsFileFullPath))
                {
                    string appSettingsStr = File.ReadAllText(appSettingsFileFullPath);
                    if (!appSettingsStr.IsNullOrWhiteSpace())
                    {
                        _appSettingsCache = JsonConvert.DeserializeObject<Dictionary<string, AppSettingDTO>>(appSettingsStr);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to init app setting file for {localEnvironment.Id}", ex, logPriority: LogPriority.High);
            }

            //  Application settings groups
            try
            {
                string appSettingsGroupsFileFullPath = await _GetAppSettingsGroupsLocalFileFullPath(localEnvironment);
                if (File.Exists(appSettingsGroupsFileFullPath))
                {
                    string appSettingsGroupsStr = File.ReadAllText(appSettingsGroupsFileFullPath);
                    if (!appSettingsGroupsStr.IsNullOrWhiteSpace())
                    {
                        _appSettingsGroupsCache = JsonConvert.DeserializeObject<Dictionary<string, AppSettingsGroupDTO>>(appSettingsGroupsStr);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Value.Log(AnalyticsName.AppSettings, $"Failed to init app setting file for {localEnvironment.Id}", ex, logPriority: LogPriority.High);
            }
        }

        /// <summary>
        /// Returns Ok(true) when settings were fetched, applied and saved; Ok(false) when
        /// timestamps match without force or the server returned null; a failed result when the
        /// environment is not initialized, the fetch throws or saving throws.
        /// </summary>
        public async Task<Result<bool>> UpdateAppSettings(ILocalEnvironment localEnvironment, bool force = false)
        {
            if (localEnvironment == null || localEnvironment.AppSettingsInfo == null)
            {
                return Result.Fail(new Error("Can't update app settings. Environment is not initialized.")).Log(AnalyticsName.AppSettings, Microsoft.Extensions.Logging.LogLevel.Information);
            }
            else if (force || localEnvironment.AppSettingsInfo.LastLocalTimeStamp != localEnvironment.AppSettingsInfo.LastRemoteTimeStamp)
            {
                //  Load and cache remote environment app settings
                AppSettingsSyncDataDTO? remoteAppSettings = null;
                try
                {
                    // If this call throws, the caches stay as they were.
                    remoteAppSettings = await _licenseServiceClient.GetAppSettingsAsync();
                }
                catch (Exception ex)
                {
                    return Result.Fail(new Error("Failed to get AppSettings from server.").CausedBy(ex)).Log(AnalyticsName.AppSettings, Microsoft.Extensions.Logging.LogLevel.Information);
                }

                // Built aside and assigned to the caches only after both are complete.
                Dictionary<string, AppSettingDTO> tmpSettings = new Dictionary<string, AppSettingDTO>();
                Dictionary<string, AppSettingsGroupDTO> tmpSettingsGroups = new Dictionary<string, AppSettingsGroupDTO>();

                if (remoteAppSettings != null)
                {
                    // This is the server's own list when present; entries are removed from it as
                    // groups claim them, so what remains afterwards is the settings matching no
                    // group.
                    List<AppSettingsItemSyncDTO> allSettings = remoteAppSettings.AppSettingsItems ?? new List<AppSettingsItemSyncDTO>();

                    if (remoteAppSettings.AppSettingsGroups != null)
                    {
                        foreach (var groupItem in remoteAppSettings.AppSettingsGroups)
                        {
                            AppSettingsGroupDTO group = new AppSettingsGroupDTO()
                            {
                                Id = groupItem.Name,
                                Order = groupItem.Order,
                                ParentId = groupItem.ParentName,
                                Features = groupItem.Features,
                                Tags = groupItem.Tags,
                                AppSettings = new List<AppSettingDTO>()
                            };

                            // ToList copies the matches, so removing them from allSettings inside
                            // the loop does not disturb this enumeration.
                            List<AppSettingsItemSyncDTO> settingsGroupd = allSettings.Where(x => x.AppSettingsGroupName == groupItem.Name).ToList();
                            foreach (AppSettingsItemSyncDTO settingItem in settingsGroupd)
                            {
                                AppSettingDTO setting = _GetAppSetting(settingItem);
                                // A setting whose id is already in the flat dictionary is left out
                                // of this group and logged.
                                if (!tmpSettings.ContainsKey(setting.Id))
                                {
                                    group.AppSettings.Add(setting);
                                }
                                else
                                {
                                    _logger.Value.Log(AnalyticsName.AppSettings, $"Received duplicate key {setting.Id}");
                                }

                                // add only if not a custom app setting
                                if ((groupItem.Tags?.Contains("Custom")) != true)
                                {
                                    // Settings of groups tagged Custom are kept only in their
                                    // group, so GetSetting and the value getters do not see them.
                                    if (!tmpSettings.ContainsKey(setting.Id))
                                    {
                                        tmpSettings.Add(setting.Id, setting);
                                    }
                                    else
                                    {
                                        _logger.Value.Log(AnalyticsName.AppSettings, $"Received duplicate key {setting.Id}");
                                    }
                                }

                                // Removing the item marks it as claimed by a group, so the loop
                                // below does not add it again as ungrouped.
                                allSettings.Remove(settingItem);
                            }

                            // A repeated group name keeps the first group; the later group's
                            // settings were still processed above.
                            if (!tmpSettingsGroups.ContainsKey(group.Id))
                            {
                                tmpSettingsGroups.Add(group.Id, group);
                            }
                            else
                            {
                                _logger.Value.Log(AnalyticsName.AppSettings, $"Received duplicate group key {group.Id}");
                            }
                        }
                    }

                    // add the settings without parents
                    if (remoteAppSettings.AppSettingsItems != null)
                    {
                        // Only items whose group name matched no received group remain here,
                        // including items with no group name.
                        foreach (AppSettingsItemSyncDTO settingItem in allSettings)
                        {
                            AppSettingDTO setting = _GetAppSetting(settingItem);
                            if (!tmpSettings.ContainsKey(setting.Id))
                            {
                                tmpSettings.Add(setting.Id, setting);
                            }
                            else
                            {
                                _logger.Value.Log(AnalyticsName.AppSettings, $"Received duplicate key {setting.Id}");
                            }
                        }
                    }

                    // Both caches are replaced before saving, so they hold the new data even if
                    // writing the files fails.
                    _appSettingsCache = tmpSettings;
                    _appSettingsGroupsCache = tmpSettingsGroups;

                    try
                    {
                        await _SaveAppSettingsToLocalFilesAsync(localEnvironment);
                        return Result.Ok(true);
                    }
                    catch (Exception ex)
                    {
                        return Result.Fail(new Error("Failed to save AppSettings to local device storage.").CausedBy(ex)).Log(AnalyticsName.AppSettings, Microsoft.Extensions.Logging.LogLevel.Information);
                    }
                }
            }
            return Result.Ok(false);
        }

        private string _GetAppSettingsCacheFileName(ILocalEnvironment localEnvironment)
        {
            // The null-conditional makes a null environment give just the suffix, such as
            // "_as.txt".
            return $"{localEnvironment?.UserId}{AppSettingsFileNameExt}";
        }

        private string _GetAppSettingsGroupsCacheFileName(ILocalEnvironment localEnvironment)
        {
            return $"{localEnvironment?.UserId}{AppSettingsGroupsFileNameExt}";
        }

        /// <summary>
        /// Joins the environment's local storage root with the per-user file name.
        /// </summary>
        private async Task<string> _GetAppSettingsLocalFileFullPath(ILocalEnvironment localEnvironment)
        {
            return Path.Combine((await localEnvironment.GetLocalStorageRootFolderAsync()).Path,
                    _GetAppSettingsCacheFileName(localEnvironment));
        }

        private async Task<string> _GetAppSettingsGroupsLocalFileFullPath(ILocalEnvironment localEnvironment)
        {
            return Path.Combine((await localEnvironment.GetLocalStorageRootFolderAsync()).Path,
                    _GetAppSettingsGroupsCacheFileName(localEnvironment));
        }

        /// <summary>
        /// Serializes the current caches rather than any argument, so it has to follow the
        /// assignment of the new dictionaries; the settings file is written first, and a failure on
        /// the groups file leaves the settings file already updated.
        /// </summary>
        private async Task _SaveAppSettingsToLocalFilesAsync(ILocalEnvironment localEnvironment)
        {
            string appSettingsStr = JsonConvert.SerializeObject(_appSettingsCache);
            string appSettingsFilePath = await _GetAppSettingsLocalFileFullPath(localEnvironment);
            File.WriteAllText(appSettingsFilePath, appSettingsStr);

            string appSettingsGroupsStr = JsonConvert.SerializeObject(_appSettingsGroupsCache);
            string appSettingsGroupsFilePath = await _GetAppSettingsGroupsLocalFileFullPath(localEnvironment);
            File.WriteAllText(appSettingsGroupsFilePath, appSettingsGroupsStr);
        }

        #endregion

        #endregion
    }
}
