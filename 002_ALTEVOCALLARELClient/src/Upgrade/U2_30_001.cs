using System.Threading.Tasks;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Marker step for 2.30.1; it creates no data context and changes no data.
    /// </summary>
    public class U2_30_001 : IUpgradeProvider
    {
        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 30, 1);

        /// <summary>
        /// This is empty since this is the last upgrade provider that uses the old app data context.
        /// </summary>
        /// <returns></returns>
        public Task<Result> InitDataContextAsync()
        {
            // The failure reports that no data context belongs to this version, as in 2.29.
            return Task.FromResult(Result.Fail(new OldDataContextIsNotSpecifiedError(ValidFor)));
        }

        /// <summary>
        /// Database automatic model migration is automatically done on Database init, so this isn't used
        /// </summary>
        /// <returns></returns>
        public Task UpgradeFirstAsync() => Task.CompletedTask;

        /// <summary>
        /// No data changes are needed after this version.
        /// </summary>
        public Task UpgradeLastAsync() => Task.CompletedTask;
        #endregion
    }
}
