/*
 * Loads employees, the logged-in one as a bare value or a FluentResults Result, looks them up by
 * id or login, and synchronizes them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IEmployeeService
    {
        Task<List<IEmployee>> GetEmployees();
        Task<IEmployee> GetLoggedEmployee();
        /// <summary>
        /// The Result form can carry errors when no logged-in employee is found.
        /// </summary>
        Task<FluentResults.Result<IEmployee>> GetLoggedEmployeeResult();
        Task<IEmployee> GetEmployee(string id);
        Task<IEmployee> GetEmployeeByLogin(string login);
        Task SynchronizeAsync(bool forceSettings = false);
    }
}
