/*
 * Manages local environments: the current one and its user, offline and deprecated ones, scopes
 * and clients, licensing, login and logout, initialization, cleaning, export, deletion, upgrade,
 * backend database checks and expiry. Several steps return FluentResults Result so callers can
 * react to failure without exceptions.
 */
using ALTEVO.CALLAREL.Client.Authentication;
using ALTEVO.CALLAREL.Client.Licensing;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Infrastructure;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface ILocalEnvironmentService
    {
        ILocalEnvironment CurrentEnvironment { get; }
        UserInfo CurrentUser { get; }
        List<ILocalEnvironment> GetOfflineEnvironments();
        Task<List<LocalScope>> GetAllScopesAsync();
        Task<List<LocalClient>> GetClientsAsync(LocalScope scope);
        ICollection<ILocalEnvironment> GetDeprecatedOfflineEnvironments();
        /// <summary>
        /// Initialization is split into this async step returning a Result and a separate
        /// synchronous finishing call.
        /// </summary>
        Task<Result> InitializeEnvironment();
        void FinishEnvironmentInitialization();
        Task<Result> CleanEnvironmentAsync();
        Task<string> ExportEnvironmentAsync();
        Task<LicenseInfo> LicenseAsync();
        Task<LicenseInfo> FreeLicenseAsync();
        /// <summary>
        /// Takes a nullable time, so it accepts null when no sync time is given.
        /// </summary>
        void HandleDataAreSynced(DateTimeOffset? whenSynced);
        Task<bool> DeleteEnvironmentAsync(ILocalEnvironment localEnvironment);
        Task<AADAccount> LoginAsync(LocalScope scope, LocalClient client);
        Task LogoutAsync();
        Task CloseApplicationAsync();

        void UpdateCanDisplayEnvironmentCheckDialogValue(bool canDisplayEnvironmentCheckDialog);

        Task Initialize();

        bool ExitAfterLougout();
        bool IsAllowedFeature(Feature feature);
        /// <summary>
        /// forceReset defaults to true, unlike the force flags elsewhere in these interfaces, which
        /// default to false.
        /// </summary>
        Task ResetSettingsAsync(bool forceReset = true);

        /// <summary>
        /// A synchronous check, paired with the async UpgradeEnvironment that returns a Result.
        /// </summary>
        bool ShouldUpgradeEnvironment();

        Task<Result> UpgradeEnvironment();
        Task<Result> CheckBackendDbInfo();

        void ClearBackendDbInfo();
        Task ReceiveExpirationNotification();
        string GetExpirationInfoMessage();
        bool IsAppExpired();
    }
}
