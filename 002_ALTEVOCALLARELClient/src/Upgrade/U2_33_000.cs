/*
 * Marks version 2.33.0 as an upgrade step whose only work is to bring up its own data context.
 * InitDataContextAsync resolves AppDataContext_2_33 from the Prism container and initializes it.
 * Both UpgradeFirstAsync and UpgradeLastAsync return a completed task, so no data changes happen
 * in this version. The constructor stores the sort settings, data context and employee service,
 * and checks the latter two with Ensure.NotNull.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using FluentResults;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class U2_33_000 : IUpgradeProvider
    {
        #region Private properties
        private IAppDataContext _dataContext { get; }
        private IEmployeeService _employeeService { get; }
        private ISortSettings SortSettings { get; }
        #endregion

        #region Constructor
        public U2_33_000(ISortSettings sortSettings, IAppDataContext dataContext, IEmployeeService employeeService)
        {
            SortSettings = sortSettings;

            _dataContext = Ensure.NotNull(dataContext);
            _employeeService = Ensure.NotNull(employeeService);
        }
        #endregion

        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 33, 0);
        #endregion

        /// <summary>
        /// Any exception while resolving or initializing the 2.33 context is caught and returned as
        /// a failed Result wrapping InitDataContextError for this version. The error is logged
        /// under the Upgrade analytics name at Information level.
        /// </summary>
        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                var newContext = PrismApplication.Current.Container.Resolve<AppDataContext_2_33>();
                await newContext.InitializeContextAsync();
                return Result.Ok();
            }
            catch (System.Exception ex)
            {
                return Result.Fail(new InitDataContextError(ValidFor)
                    .CausedBy(ex))
                        .Log(AnalyticsName.Upgrade, LogLevel.Information);
            }
        }

        public Task UpgradeFirstAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Completes at once, because this version moves no data between tables.
        /// </summary>
        public Task UpgradeLastAsync()
        {
            return Task.CompletedTask;
        }
    }
}
