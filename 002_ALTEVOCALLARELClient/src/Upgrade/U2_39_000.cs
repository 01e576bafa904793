/*
 * Upgrade provider for 2.39.0, called by UpgradeService. InitDataContextAsync builds the 2.39 data
 * context from the container before UpgradeService pushes pending offline changes. An exception
 * becomes a failed Result carrying InitDataContextError and is logged. Both upgrade hooks complete
 * at once, so pre- and post-upgrade runs for this version do nothing beyond UpgradeService's
 * logging.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class U2_39_000 : IUpgradeProvider
    {
        private readonly IAppDataContext _dataContext;
        private readonly ILocalEnvironmentService _environmentService;
        public U2_39_000(ISortSettings sortSettings, IAppDataContext dataContext, ILocalEnvironmentService environmentService)
        {
            _dataContext = dataContext.NotNull(null);
            _environmentService = environmentService.NotNull(nameof(environmentService));
        }
        /// <summary>
        /// Selected by UpgradeService for an upgrade that starts at 2.39.x, or lower, and ends
        /// above 2.39.0.
        /// </summary>
        public VersionCode ValidFor => new VersionCode(2, 39, 0);

        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                // Resolved at call time from the application container; construction of this
                // provider does not create the 2.39 context.
                await ((PrismApplication)PrismApplication.Current).Container.Resolve<AppDataContext_2_39>().InitializeContextAsync();
                return Result.Ok();
            }
            catch (Exception ex)
            {
                // Wraps the exception as cause and logs at Information level under the Upgrade
                // name; the caller gets a failed Result instead of an exception.
                return Result.Fail(new InitDataContextError(ValidFor).CausedBy(ex)).Log(AnalyticsName.Upgrade, LogLevel.Information);
            }
        }
        /// <summary>
        /// Nothing needs to happen before or after the upgrade for this version.
        /// </summary>
        public Task UpgradeFirstAsync() => Task.CompletedTask;

        public Task UpgradeLastAsync() => Task.CompletedTask;
    }
}
