/*
 * Marks version 2.31.0 as an upgrade step whose only work is to bring up its own data context:
 * InitDataContextAsync resolves AppDataContext_2_31 from the Prism container and initializes it,
 * while both upgrade passes finish at once.
 */
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Prism.DryIoc;
using Prism.Ioc;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    /// <summary>
    /// Initializes a new data context for 2.31.0
    /// Since no changes are made to the data model, nothing is done here.
    /// </summary>
    public class U2_31_000 : IUpgradeProvider
    {
        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 31, 0);
        public Task UpgradeLastAsync() => Task.CompletedTask;
        public Task UpgradeFirstAsync() => Task.CompletedTask;
        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                var newContext = PrismApplication.Current.Container.Resolve<AppDataContext_2_31>();
                await newContext.InitializeContextAsync();
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                // Any exception from resolving or initializing the context is caught rather than
                // thrown, and is returned as a failed Result that wraps an InitDataContextError
                // for this version and is logged at Information level.
                return Result.Fail(new InitDataContextError(ValidFor)
                    .CausedBy(ex))
                        .Log(AnalyticsName.Upgrade, LogLevel.Information);
            }
        }
        #endregion
    }
}
