using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    /// <summary>
    /// Service-order queries and their synchronization.
    /// </summary>
    public interface IServiceOrderService
    {
        Task<List<ServiceOrder>> GetServiceOrders();

        /// <summary>
        /// Looks up by reference, not by id.
        /// </summary>
        Task<ServiceOrder> GetServiceOrderByReference(string reference);

        /// <summary>
        /// Pokud je dlouho od poslední synchronizace, aby vše nebylo zastaralé
        /// </summary>
        Task SynchronizeAsync(bool forceSettings = false);
    }
}
