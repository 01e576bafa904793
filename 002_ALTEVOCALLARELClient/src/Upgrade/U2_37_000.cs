/*
 * Upgrade provider for 2.37.0, called by UpgradeService. InitDataContextAsync builds the 2.37 data
 * context so that its pending sync changes can be pushed, and it turns any exception into a failed
 * Result. UpgradeFirstAsync does nothing. UpgradeLastAsync changes the icon of the material list
 * tab and then re-initializes the local environment.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using ALTEVO.CALLAREL.Client.Views;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class U2_37_000 : IUpgradeProvider
    {
        private readonly IAppDataContext _dataContext;
        private readonly ILocalEnvironmentService _environmentService;
        public U2_37_000(ISortSettings sortSettings, IAppDataContext dataContext, ILocalEnvironmentService environmentService)
        {
            _dataContext = dataContext.NotNull(null);
            _environmentService = environmentService.NotNull(nameof(environmentService));
        }
        /// <summary>
        /// UpgradeService compares this with the previous and current versions; it runs the
        /// provider when upgrading from any 2.37.x to a higher version.
        /// </summary>
        public VersionCode ValidFor => new VersionCode(2, 37, 0);

        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                // The 2.37 context is resolved from the container on each call, not injected, so
                // it is built only when an old context must be pushed.
                await ((PrismApplication)PrismApplication.Current).Container.Resolve<AppDataContext_2_37>().InitializeContextAsync();
                return Result.Ok();
            }
            catch (Exception ex)
            {
                // Failures return as a Result logged at Information level and are never thrown;
                // InitDataContextError wraps the exception as its cause.
                return Result.Fail(new InitDataContextError(ValidFor).CausedBy(ex)).Log(AnalyticsName.Upgrade, LogLevel.Information);
            }
        }
        public Task UpgradeFirstAsync() => Task.CompletedTask;

        public async Task UpgradeLastAsync()
        {
            // Matches the stored tab by the full type name of MaterialListContentView; if no such
            // row exists, nothing is updated and the environment is left as it is.
            var t = await _dataContext.TabbedPagesSetting.GetAsync(x => x.TabView == typeof(MaterialListContentView).ToString());
            if (t != null)
            {
                // Sets the tab's icon font glyph to a new code point.
                t.IconFont = "\uEA3C";
                await _dataContext.TabbedPagesSetting.UpdateAsync(t);
                // Runs only after the update is stored, so the environment is rebuilt from the
                // changed tab setting.
                await _environmentService.InitializeEnvironment();
            }

        }
    }
}
