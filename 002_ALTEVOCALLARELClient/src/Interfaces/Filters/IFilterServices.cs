/*
 * Declares one empty interface per filterable list, each closing the generic IFilterService over a
 * filter type and an item type, so code can depend on one closed service by its own name.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IActualStockListFilterService : IFilterService<IActualStockListFilter, IActualStockInfo> { }
    /// <summary>
    /// Assistant tasks and own tasks filter the same item type, IMyTask, through different filter
    /// interfaces.
    /// </summary>
    public interface IAssistantTaskFilterService : IFilterService<IAssistantTaskFilter, IMyTask> { }
    public interface IMyTaskFilterService : IFilterService<IMyTaskFilter, IMyTask> { }
    public interface IServiceRequestFilterService : IFilterService<IServiceRequestFilter, IServiceRequest> { }
    public interface IStockListFilterService : IFilterService<IStockListFilter, IStockInfo> { }
    public interface IVacationFilterService : IFilterService<IVacationFilter, IVacation> { }
    public interface IWorkingTimeFilterService : IFilterService<IWorkingTimeFilter, WorkingTime> { }
}
