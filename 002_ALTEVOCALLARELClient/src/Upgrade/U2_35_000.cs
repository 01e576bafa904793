/*
 * Marks version 2.35.0 as an upgrade step whose only work is to bring up its own data context.
 * InitDataContextAsync resolves AppDataContext_2_35 from the Prism container and initializes it.
 * Both UpgradeFirstAsync and UpgradeLastAsync return a completed task, so nothing is migrated for
 * this version. The constructor stores the sort settings, data context and employee service, and
 * checks the latter two with Ensure.NotNull.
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
    public class U2_35_000 : IUpgradeProvider
    {
        #region Private properties
        private IAppDataContext _dataContext { get; }
        private IEmployeeService _employeeService { get; }
        private ISortSettings SortSettings { get; }
        #endregion

        #region Constructor
        public U2_35_000(ISortSettings sortSettings, IAppDataContext dataContext, IEmployeeService employeeService)
        {
            SortSettings = sortSettings;

            _dataContext = Ensure.NotNull(dataContext);
            _employeeService = Ensure.NotNull(employeeService);
        }
        #endregion

        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 35, 0);
        #endregion

        /// <summary>
        /// Exceptions from resolving or initializing the 2.35 context are caught and returned as a
        /// failed Result with an InitDataContextError for this version. The error is logged under
        /// Upgrade at Information level.
        /// </summary>
        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                var newContext = PrismApplication.Current.Container.Resolve<AppDataContext_2_35>();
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
        /// Completes at once, because this version needs no data changes after the context is
        /// ready.
        /// </summary>
        public Task UpgradeLastAsync()
        {
            return Task.CompletedTask;
        }
    }
}
