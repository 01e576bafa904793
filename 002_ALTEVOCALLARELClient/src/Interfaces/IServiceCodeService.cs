/*
 * Declares service code operations, such as listing codes by type and reading, creating and
 * deleting the service code items of a resource allocation. It also declares add and delete
 * permission checks for a task.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IServiceCodeService
    {
        /// <summary>
        /// Maps a code type to an int, which callers can use as a sort key.
        /// </summary>
        int GetServiceCodeTypeOrder(IndmServiceCodeType codeType);
        Task<List<ServiceCode>> GetServiceCodes(IndmServiceCodeType selectedServiceCodeType);

        Task<List<ServiceCodeItem>> GetServiceCodeItems(string resourceAllocationId);

        Task<ServiceCodeItem> GetServiceCodeItem(string serviceCodeItemId);

        Task CreateServiceCodeItem(string resourceAllocationId, ServiceCode serviceCode);

        Task<Result> DeleteServiceCodeItemAsync(ServiceCodeItem serviceCodeItem);
        bool CanDeleteServiceCodes(IMyTask myTask);

        bool CanAddServiceCode(IMyTask myTask);
    }
}
