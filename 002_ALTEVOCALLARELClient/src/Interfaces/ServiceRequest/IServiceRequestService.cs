using ALTEVO.CALLAREL.Client.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;
using Model = WELDAVIK.DataModel.Domain;

namespace ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest
{
    /// <summary>
    /// Service request storage and sending. Most calls report failure through FluentResults.
    /// </summary>
    public interface IServiceRequestService
    {
        Task<Result<IServiceRequest>> GetServiceRequestAsync(string id);

        Task<Result<List<IServiceRequest>>> GetServiceRequestsAsync();

        Task<Result<List<IServiceRequestItem>>> GetServiceRequestItemsAsync(IServiceRequest serviceRequest);
        
        /// <summary>
        /// Použivá se pro vytvoření položky požadavku na servisak (založení požadavku na servisak)
        /// </summary>
        IServiceRequestItem GetArticleFromMaterial(Material material);

        /// <summary>
        /// Metoda odesílá servis request a v základu nesynchronizuje položky, aby se nemusela celá synchronizace zastavit v případě problémy s odesláním
        /// </summary>
        /// <param name="synchronizeItems">pokud true, tak metoda pro položky serviceRequestu následně provede metodu 
        /// <seealso cref="SynchronizeServiceRequestItems"/></param>
        Task<Result> SendServiceRequestAsync(IServiceRequest serviceRequest, bool synchronizeItems = false);

        /// <summary>
        /// Defaults to true, unlike the single-request overload, whose default is false.
        /// </summary>
        Task<Result> SendServiceRequestsAsync(IEnumerable<IServiceRequest> serviceRequests, bool synchronizeItems = true);

        Task<Result> DeleteServiceRequestAsync(IServiceRequest serviceRequest);

        /// <summary>
        /// The only delete call that returns a list payload alongside the result.
        /// </summary>
        Task<Result<List<string>>> DeleteServiceRequestsAsync(ICollection<IServiceRequest> serviceRequests);

        Task<Result> DeleteServiceRequestItemAsync(IServiceRequestItem serviceRequestItem);

        Task<Result> UpsertServiceRequestAsync(IServiceRequest serviceRequest);

        Task<Result> UpsertServiceRequestItemAsync(IServiceRequestItem serviceRequestItem);

        Task SynchronizeAsync(bool forceSettings = false);

        /// <summary>
        /// Item synchronization runs separately, so a failed send does not block it.
        /// </summary>
        Task SynchronizeServiceRequestItems(bool forceSettings = false);

        Task<int> GetAttachmentsCountAsync(IServiceRequest serviceRequest);

        Task<int> GetActivitiesCountAsync(IServiceRequest serviceRequest);

        Task<int> GetItemsCountAsync(IServiceRequest serviceRequest);

        /// <summary>
        /// Sends the requests tied to a task; it has no synchronizeItems flag.
        /// </summary>
        Task<Result> SendServiceRequestsAsync(Client.Interfaces.MyTasks.IMyTask myTaskItem);
    }
}
