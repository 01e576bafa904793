/*
 * Upgrade hooks keyed by ValidFor; only InitDataContextAsync returns a FluentResults Result.
 */
using FluentResults;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public interface IUpgradeProvider
    {
        VersionCode ValidFor { get; }
        Task UpgradeFirstAsync();
        Task UpgradeLastAsync();
        Task<Result> InitDataContextAsync();
    }
}
