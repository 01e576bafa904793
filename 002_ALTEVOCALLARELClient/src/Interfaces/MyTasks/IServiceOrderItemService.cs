/*
 * Loads order items by id, by resource allocation id or per order, and resolves operation types.
 * GetOperationType picks from a collection the caller supplies, and a Xamarin.Forms Color is
 * produced from a color string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public interface IServiceOrderItemService
    {
        Task<IOrderItem> GetOrderItemByIdAsync(string id);

        Task<IOrderItem> GetOrderItemAsync(string resourceAllocationId);

        Task<List<IOrderItem>> GetOrderItemsForOrderAsync(string orderId);

        Task<ICollection<IOperationType>> GetOperationTypes();

        IOperationType GetOperationType(string id, ICollection<IOperationType> operationTypes);

        Color GetOperationTypeColor(string operationTypeColorString);
    }
}
