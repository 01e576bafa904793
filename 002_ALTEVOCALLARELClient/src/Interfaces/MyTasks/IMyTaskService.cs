/*
 * Declares the asynchronous task operations: checking for unread items, fetching lists with
 * filters and ordering as FluentResults results, taking a task into own work, confirming it, and
 * loading one task by its server cloud id.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FluentResults;
using ALTEVO.CALLAREL.Client.Models.Filters;

namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    public interface IMyTaskService
    {
        Task<bool> AnyNotRead();
        Task<Result<ObservableCollection<IMyTask>>> GetItems(ServiceGetItemsFilter serviceFilter, CustomerFilter customerFilter, SingleOrder order, MyTaskFilter taskFilter);
        Task<Result<ObservableCollection<IMyTask>>> GetItems(ServiceGetItemsFilter getItemsFilter);
		Task<bool> TakeIntoOwnWork(IMyTask _task);
		Task<bool> Confirm(IMyTask _task);
		Task<Result<IMyTask>> GetTask(long serverCloudId);

	}
}
