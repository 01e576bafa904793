/*
 * Upgrade coordinator contract covering version queries, a store reminder and three
 * Result-returning upgrade steps that take initialVersion; UpgradeState names the stages.
 */
using FluentResults;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public interface IUpgradeService
    {
        VersionCode CurrentVersion { get; }
        VersionCode LastRunAppVersion { get; set; }
        Task<VersionCode> GetStoreVersionAsync();        
        bool IsFirstAppStart { get; }
        bool ShouldUpgrade { get; }
        Task<bool> HasToRemindNewVersionInStoreAsync();
        Task<Result> PreUpgradeAsync(VersionCode initialVersion);
        Task<Result> PostUpgradeAsync(VersionCode initialVersion);
        Task<Result> PushOldDataContextAsync(VersionCode initialVersion);

        Task OpenAppInStoreAsync();
    }

    /// <summary>
    /// Members get values 0 through 6 in listed order, so reordering them changes their numeric
    /// values.
    /// </summary>
    public enum UpgradeState
    {
        Actual,
        ToUpgrade,
        PreUpgradeDone,
        OldDataContextChangesPushed,
        DataContextInitialized,
        PostUpgradeDone,
        DataContextSynced
    }

}
