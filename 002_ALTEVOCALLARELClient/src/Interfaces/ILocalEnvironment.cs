/*
 * Describes one local environment: its ids, user, tenant, license, scope, client, version and
 * upgrade state, the last complete sync time, and flags for a failed sync and for showing the
 * environment check dialog. It also gives async access to the database path and local storage root
 * and can clean that storage.
 */
using ALTEVO.CALLAREL.Client.Interfaces.AppSettings;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using ALTEVO.CALLAREL.Client.Upgrade;
using WELDAVIK.DataModel.Domain.Data;
using PCLExt.FileStorage;
using System;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ILocalEnvironment
    {
        /// <summary>
        /// Id is get-only while UserId, DeviceAppId and TenantId are settable.
        /// </summary>
        string Id { get; }
        string UserId { get; set; }
        string DeviceAppId { get; set; }
        bool IsDeprecated { get; set; }
        /// <summary>
        /// Nullable, so it can hold no time at all.
        /// </summary>
        DateTimeOffset? LastCompleteSync { get; set; }
        LicenseInfo License { get; set; }
        LocalScope Scope { get; set; }
        LocalClient Client { get; set; }
        string TenantId { get; set; }
        VersionCode Version { get; set; }
        UpgradeState UpgradeState { get; set; }
        Task<string> GetDbFullPathAsync();
        Task<IFolder> GetLocalStorageRootFolderAsync();
        Task CleanLocalStorageAsync();
        AppSettingsInfo AppSettingsInfo { get; set; }
        DbInfo DbInfo { get; set; }

        bool IsLastSyncFailed { get; set; }
        
        bool CanDisplayEnvironmentCheckDialog { get; set; }
    }
}
