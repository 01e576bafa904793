/*
 * Loads employee configuration resources from the data context and maps them to Employee models.
 * The current user is found by reading the user id from the local environment and matching it
 * against login names without regard to case. When no employee matches, the employee data is
 * force-synced and the lookup is retried once before it throws. The Result-returning variant turns
 * failures into logged FluentResults errors, while the plain variants return null or let
 * exceptions escape.
 */
namespace ALTEVO.CALLAREL.Client.Services
{
    using ALTEVO.CALLAREL.Client.DataAccess;
    using ALTEVO.CALLAREL.Client.Interfaces;
    using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
    using ALTEVO.CALLAREL.Client.Logging.Abstractions;
    using ALTEVO.CALLAREL.Client.Models;
    using ALTEVO.CALLAREL.Client.Models.BaseErrors;
    using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
    using FluentResults;
    using Microsoft.Extensions.Logging;
    using LogLevel = Microsoft.Extensions.Logging.LogLevel;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public class EmployeeService : IEmployeeService
    {
        private ILocalEnvironmentService EnvironmentService;

        public EmployeeService(IAppDataContext dataContext, ILocalEnvironmentService environmentService, ILocalizer localizer)
        {
            DataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            EnvironmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        }

        private IAppDataContext DataContext { get; }

        private ILocalizer Localizer { get; }

        public async Task<IEmployee> GetLoggedEmployee()
        {
            // Returns null when there is no current environment or the user id is empty. Lookup
            // exceptions from GetEmployeeByLogin propagate to the caller.
            var loginId = EnvironmentService.CurrentEnvironment?.UserId;
            if (string.IsNullOrEmpty(loginId))
            {
                return null;
            }

            return await GetEmployeeByLogin(loginId);
        }

        public async Task<Result<IEmployee>> GetLoggedEmployeeResult()
        {
            var id = EnvironmentService.CurrentEnvironment?.UserId;
            if (string.IsNullOrEmpty(id))
            {
                // A missing user id fails with a plain Error rather than the not-assigned error
                // used below.
                return Result.Fail(new Error(""));
            }

            try
            {
                var employee = await GetEmployeeByLogin(id);
                return Result.Ok(employee);
            }
            catch (MissingConfigurationDataException)
            {
                return Result.Fail(new UserNotAssignedToEmployeeError())
                    .Log(AnalyticsName.DataLoad, LogLevel.Information);
            }
            catch (Exception exc)
            {
                // Wraps any other failure in a LoadError that carries the localized entity name,
                // the user id and the original exception, logged at Information level.
                return Result.Fail(new LoadError(Localizer.GetText("Ent_Employee"), id).CausedBy(exc))
                    .Log(AnalyticsName.DataLoad, LogLevel.Information);
            }
        }

        public async Task<IEmployee> GetEmployee(string id)
        {
            // Reads by id without syncing first. A null lookup result maps to null.
            IsdmConfigurationEmployeeResource employee = await DataContext.IsdmConfigurationEmployeeResource.GetAsync(id);
            return _GetEmployee(employee);
        }

        public async Task<IEmployee> GetEmployeeByLogin(string login)
        {
            // Both sides are upper-cased, so "jdoe" matches a stored "JDoe". A null login throws
            // before any query runs.
            var loginUp = login.ToUpper();
            // A local function, so the identical query can run again after the sync.
            Task<IsdmConfigurationEmployeeResource> getEmployee()
            {
                var result = DataContext.IsdmConfigurationEmployeeResource
                .GetAsync(t => t.IndmLogin.ToUpper() == loginUp);
                return result;
            }
            var employee = await getEmployee();
            if (employee is null)
            {
                // Forces a sync only on a miss, then retries exactly once. A second miss throws
                // with the entity, the field and the upper-cased login.
                await DataContext.IsdmConfigurationEmployeeResource.SyncAsync(force: true);
                employee = await getEmployee();
                if (employee is null)
                {
                    throw new MissingConfigurationDataException(nameof(IsdmConfigurationEmployeeResource), nameof(IsdmConfigurationEmployeeResource.IndmLogin), loginUp);
                }
            }
            return _GetEmployee(employee);
        }

        public async Task<List<IEmployee>> GetEmployees()
        {
            // A non-forced sync runs before reading all records, so the list reflects whatever
            // that sync brought in.
            await DataContext.IsdmConfigurationEmployeeResource.SyncAsync();
            var resources = await DataContext.IsdmConfigurationEmployeeResource.GetAllAsync();
            var result = new List<IEmployee>();
            foreach (var resource in resources)
            {
                result.Add(_GetEmployee(resource));
            }
            return result;
        }

        private IEmployee _GetEmployee(IsdmConfigurationEmployeeResource data)
        {
            // Null input maps to null. Otherwise the identity, name, login, account, contact and
            // both Gedm ids are copied into a new Employee.
            if (data is null)
            {
                return null;
            }
            var result = new Employee()
            {
                Id = data.Id,
                FirstName = data.IndmFirstName,
                LastName = data.IndmLastName,
                Login = data.IndmLogin,
                AccountInformation = data.IndmAccountInformation,
                ContactId = data.IndmContactId,
                GedmLocalId = data.GedmLocalId,
                GedmGlobalId = data.GedmGlobalId,
            };
            return result;
        }

        public async Task SynchronizeAsync(bool forceSettings = false)
        {
            await DataContext.IsdmConfigurationEmployeeResource.SyncAsync(force: forceSettings);
        }
    }
}
