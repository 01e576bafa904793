/*
 * Brings up the 2.36.0 data context and then fixes signature signer ids. InitDataContextAsync
 * resolves AppDataContext_2_36 from the Prism container and initializes it, and returns a failed
 * Result with InitDataContextError if that throws. UpgradeFirstAsync does nothing.
 * UpgradeLastAsync reads every LocalSignature and copies SignerLocalReferenceId into SignerId
 * wherever the former is set. The data context and employee service pass through Ensure.NotNull in
 * the constructor.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Services.Infrastructure;
using FluentResults;
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Prism.DryIoc;
using Prism.Ioc;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Upgrade
{
    public class U2_36_000 : IUpgradeProvider
    {
        #region Private properties
        private IAppDataContext _dataContext { get; }
        private IEmployeeService _employeeService { get; }
        private ISortSettings SortSettings { get; }
        #endregion

        #region Constructor
        public U2_36_000(ISortSettings sortSettings, IAppDataContext dataContext, IEmployeeService employeeService)
        {
            SortSettings = sortSettings;

            _dataContext = Ensure.NotNull(dataContext);
            _employeeService = Ensure.NotNull(employeeService);
        }
        #endregion

        #region Public Methods
        public VersionCode ValidFor => new VersionCode(2, 36, 0);
        #endregion

        public async Task<Result> InitDataContextAsync()
        {
            try
            {
                var newContext = PrismApplication.Current.Container.Resolve<AppDataContext_2_36>();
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
        /// Only signatures with a non-empty SignerLocalReferenceId are written back. The others
        /// keep their current SignerId and cause no database update.
        /// </summary>
        public async Task UpgradeLastAsync()
        {
            //Start migrating signatures
            var signatures = await _dataContext.LocalSignature.GetAllAsync();
            foreach (var signature in signatures)
            {
                if (!string.IsNullOrEmpty(signature.SignerLocalReferenceId))
                {
                    // An existing SignerId is overwritten. For example, a signature with
                    // SignerLocalReferenceId "abc" ends up with SignerId "abc" whatever it held
                    // before.
                    signature.SignerId = signature.SignerLocalReferenceId;
                    await _dataContext.LocalSignature.UpdateAsync(signature);
                }
            }
        }
    }
}
