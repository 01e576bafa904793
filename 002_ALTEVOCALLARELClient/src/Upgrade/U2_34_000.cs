/*
 * Marks version 2.34.0 as an upgrade step that only resolves AppDataContext_2_34 from the Prism
 * container and initializes it. Both upgrade passes complete at once.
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
    public class U2_34_000 : IUpgradeProvider
    {
        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 34, 0);
        public Task UpgradeLastAsync() => Task.CompletedTask;
        public Task UpgradeFirstAsync() => Task.CompletedTask;
        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                var newContext = PrismApplication.Current.Container.Resolve<AppDataContext_2_34>();
                await newContext.InitializeContextAsync();
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                // A failed resolve or initialize becomes a failed Result holding
                // InitDataContextError for 2.34.0, logged at Information level, rather than an
                // exception.
                return Result.Fail(new InitDataContextError(ValidFor)
                    .CausedBy(ex))
                        .Log(AnalyticsName.Upgrade, LogLevel.Information);
            }
        }
        #endregion
    }
}
