/*
 * Declares reading service systems singly, all at once, or by a contact's location (cancellable),
 * plus synchronization, where forceSettings defaults to false.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IServiceSystemService
    {
        Task<IServiceSystem> GetServiceSystem(string id);
        Task<List<IServiceSystem>> GetServiceSystems();

        Task SynchronizeAsync(bool forceSettings = false);

        Task<IList<IServiceSystem>> GetServiceSystemsByLocation(IContact contact,
                                                                CancellationToken cancellationToken);

        Task GetServiceSystemsGetById(string systemId);
    }
}
