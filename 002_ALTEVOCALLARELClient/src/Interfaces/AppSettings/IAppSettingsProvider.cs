/*
 * Declares access to app settings by string key. Single settings and groups come back as DTOs,
 * optionally with localized names. Typed values are read against a default that the caller
 * supplies.
 */
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.AppSettings
{
    public interface IAppSettingsProvider
    {
        AppSettingDTO GetSetting(string key, bool localizeNameAndDescription = false);

        AppSettingsGroupDTO GetSettingsGroup(string groupKey, bool localizeNameAndDescription = false);

        T GetSettingValue<T>(string key, T defaultValue);

        List<T> GetSettingSelectValues<T>(string key, List<T> defaultValue);

        T GetSettingDefaultValue<T>(string key, T defaultValue);

        void SetSettingValue<T>(string key, T value);

        Task InitializeAppSettings(ILocalEnvironment localEnvironment);

        /// <summary>
        /// Update reports a bool inside a Result, and force defaults to false.
        /// </summary>
        Task<Result<bool>> UpdateAppSettings(ILocalEnvironment localEnvironment, bool force = false);
    }
}
