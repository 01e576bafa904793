/*
 * Upgrade step for version 2.28.0.0. Its first phase removes the stored "SortDefinitions"
 * preference, its last phase does nothing, and initialising a data context always reports a
 * failure because no old context is specified.
 */
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Infrastructure;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class U2_28_000 : IUpgradeProvider
    {
        private readonly IPreferencesExtended _preferences;
        public U2_28_000(IPreferencesExtended preferences)
        {
            Ensure.NotNull(preferences, null);
            this._preferences = preferences;
        }
        public VersionCode ValidFor => new VersionCode(2, 28, 0, 0);
        #region IUpgradeProvider
        public async Task<Result> InitDataContextAsync()
        {
            return Result.Fail(new OldDataContextIsNotSpecifiedError(ValidFor));
        }
        public async Task UpgradeFirstAsync()
        {
            _preferences.Remove("SortDefinitions");
        }

        public async Task UpgradeLastAsync()
        {
        }
        #endregion
    }
}
