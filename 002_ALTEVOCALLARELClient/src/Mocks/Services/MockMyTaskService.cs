using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.UnplannedTask;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.View;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    /// <summary>
    /// Serves a fixed set of sample tasks whose ids "ra1" to "ra5" are the resource allocations the
    /// other mocks' working times, materials, checklists, service codes and expenses belong to.
    /// Saves and unplanned tasks live only as long as this instance.
    /// </summary>
    public class MockMyTaskService : IMyTaskService
    {
        private readonly IServiceOrderItemService _orderItemService;
        private readonly ICheckListService _checkListService;
        private readonly IContactService _contactService;
        private readonly IWorkingTimeService _workingTimeService;
        private List<IEmployee> _employees;
        private List<IMyTask> _tasks;
        private ILocalizer Localizer { get; }

        /// <summary>
        /// Nothing is synchronized, so loading never has to wait.
        /// </summary>
        public bool IsSynchronizing => false;

        public MockMyTaskService(IServiceOrderItemService orderItemService, ICheckListService checkListService, IContactService contactService, IEmployeeService employeeService, IWorkingTimeService workingTimeService, ILocalizer localizer)
        {
            _orderItemService = orderItemService ?? throw new ArgumentNullException(nameof(orderItemService));
            _checkListService = checkListService ?? throw new ArgumentNullException(nameof(checkListService));
            _contactService = contactService ?? throw new ArgumentNullException(nameof(contactService));
            _workingTimeService = workingTimeService ?? throw new ArgumentNullException(nameof(workingTimeService));
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            // The mock employee service has no await, so .Result returns at once; the tasks hold
            // its Employee objects.
            _employees = (employeeService ?? throw new ArgumentNullException(nameof(employeeService))).GetEmployees().Result;
            _PrepareData();
        }

        /// <summary>
        /// ra1 is the logged employee's service task, managed by him, with the assistants' tasks ra4
        /// and ra5 on the same order item; ra2 and ra3 are his project tasks. The order items are
        /// the ones MockServiceOrderItemService.GetOrderItemAsync returns for these ids.
        /// </summary>
        private void _PrepareData()
        {
            var loggedId = MockEmployeeService.LoggedEmployeeId;
            var system = MockServiceSystemService.System1;
            var contact = MockContactService.Contact1;

            _tasks = new List<IMyTask>
                     {
                         _CreateTask("ra1", MockServiceOrderItemService.ServiceOrderItem, system, contact, loggedId, loggedId, DateTime.Today.AddHours(8), DateTime.Today.AddHours(12), 1),
                         _CreateTask("ra2", MockServiceOrderItemService.ProjectOrderItem, null, contact, loggedId, null, DateTime.Today.AddHours(13), DateTime.Today.AddHours(15), 2),
                         _CreateTask("ra3", MockServiceOrderItemService.ProjectOrderItem, null, contact, loggedId, null, DateTime.Today.AddDays(1).AddHours(8), DateTime.Today.AddDays(2).AddHours(16), 3),
                         _CreateTask("ra4", MockServiceOrderItemService.ServiceOrderItem, system, contact, MockEmployeeService.Assistant1FseEmployeeId, loggedId, DateTime.Today.AddHours(8), DateTime.Today.AddHours(12), 1),
                         _CreateTask("ra5", MockServiceOrderItemService.ServiceOrderItem, system, contact, MockEmployeeService.Assistant2FseEmployeeId, loggedId, DateTime.Today.AddHours(8), DateTime.Today.AddHours(12), 1),
                     };

            // As in MyTaskService: a task has assistants when another task on its order item has
            // its employee as manager.
            foreach (var t in _tasks)
                t.HasAssistants = _tasks.Any(x => x.OrderItemId == t.OrderItemId && x.ManagerId == t.EmployeeId);
        }

        /// <summary>
        /// Fills the fields MyTaskService reads from its task view; the role follows the manager as
        /// seen by the logged employee.
        /// </summary>
        private MyTask _CreateTask(string id, IOrderItem orderItem, IServiceSystem system, IContact contact, string employeeId, string managerId, DateTimeOffset? start, DateTimeOffset? end, int? sequence)
        {
            return new MyTask
                   {
                       Id = id,
                       Name = orderItem.Name,
                       Reference = orderItem.OrderReference,
                       Note = orderItem.Note,
                       Priority = orderItem.Priority,
                       Sequence = sequence,
                       Start = start,
                       End = end,
                       IsService = orderItem is ServiceOrderItem,
                       EmployeeId = employeeId,
                       Employee = _employees.FirstOrDefault(x => x.Id == employeeId),
                       IsMyTask = employeeId == MockEmployeeService.LoggedEmployeeId,
                       ManagerId = managerId,
                       Manager = _employees.FirstOrDefault(x => x.Id == managerId),
                       UserTaskRole = managerId.IsNullOrEmpty() ? UserTaskRole.Normal : managerId == MockEmployeeService.LoggedEmployeeId ? UserTaskRole.Manager : UserTaskRole.Assistant,
                       OperationType = orderItem.OperationType,
                       OrderItem = orderItem,
                       OrderItemId = orderItem.Id,
                       OrderItemName = orderItem.Name,
                       OrderItemReference = orderItem.Reference,
                       OrderId = orderItem.OrderId,
                       OrderReference = orderItem.OrderReference,
                       System = system,
                       ContactId = contact.Id,
                       ContactFullName = contact.FullName,
                       Company = contact.Company,
                       ContactStreet = contact.Street,
                       ContactCity = contact.City,
                       ContactPostCode = contact.PostCode,
                       AddressPostCodeAndCity = system?.CityAndPostCode ?? contact.PostCodeAndCity,
                   };
        }

        public async Task<List<IMyTask>> GetTasksAsync()
        {
            var allstatuses = (IndmConfirmationStatus[])Enum.GetValues(typeof(IndmConfirmationStatus));
            return await GetTasksAsync(allstatuses);
        }

        /// <summary>
        /// Hands out the stored tasks themselves, so changes made by callers persist in the mock.
        /// </summary>
        public async Task<List<IMyTask>> GetTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses)
        {
            return _tasks.Where(x => withStatuses.Contains(x.Status)).ToList();
        }

        public async Task<List<IMyTask>> GetAssistentsTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses, IMyTask aTask = null)
        {
            var tasks = await GetTasksAsync(withStatuses);
            // The tasks the logged employee manages; given a task, those on its order item without
            // the task itself.
            if (aTask != null && !aTask.OrderItemId.IsNullOrEmpty())
                return tasks.Where(t => t.UserTaskRole == UserTaskRole.Manager && t.OrderItemId == aTask.OrderItemId && t.Id != aTask.Id).ToList();
            return tasks.Where(t => t.UserTaskRole == UserTaskRole.Manager).ToList();
        }

        public async Task<List<IMyTask>> GetAssistentsTasksAsync(IMyTask aTask = null)
        {
            var allstatuses = (IndmConfirmationStatus[])Enum.GetValues(typeof(IndmConfirmationStatus));
            return await GetAssistentsTasksAsync(allstatuses, aTask);
        }

        public async Task<List<IMyTask>> GetMyTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses)
        {
            return (await GetTasksAsync(withStatuses)).Where(t => t.IsMyTask).ToList();
        }

        public async Task<List<IMyTask>> GetMyTasksAsync()
        {
            var allstatuses = (IndmConfirmationStatus[])Enum.GetValues(typeof(IndmConfirmationStatus));
            return await GetMyTasksAsync(allstatuses);
        }

        public async Task<List<IContact>> GetServiceContacts(IMyTask myTask)
        {
            return await _contactService.GetContactsForServiceSystemAsync(myTask?.System?.Id);
        }

        /// <summary>
        /// Only IsRead, Status and Sequence are written back, as MyTaskService does; an unknown id
        /// stores nothing but still returns success.
        /// </summary>
        public async Task<Result> SaveMyTaskAsync(IMyTask myTask)
        {
            if (myTask.Id.IsNullOrEmpty())
                return Result.Fail(new InsertError(Localizer.GetText("Ent_MyTask")));

            var task = _tasks.FirstOrDefault(x => x.Id == myTask.Id);
            if (task != null)
            {
                task.IsRead = myTask.IsRead;
                task.Status = myTask.Status;
                task.Sequence = myTask.Sequence;
            }

            return Result.Ok();
        }

        public async Task SetIsRead(IMyTask myTask)
        {
            if (!myTask.IsRead)
            {
                myTask.IsRead = true;
                await SaveMyTaskAsync(myTask);
            }
        }

        public async Task<ICollection<IOperationType>> GetOperationTypes()
        {
            return await _orderItemService.GetOperationTypes();
        }

        /// <summary>
        /// Adds the task with a new order item of its own, as the records MyTaskService inserts
        /// would show it; nothing is copied from a reference order.
        /// </summary>
        public async Task CreateUnplannedTask(IMyTask myTask, UnplannedTaskCreationParams param)
        {
            if (myTask == null)
                return;

            var orderItem = new ServiceOrderItem
                            {
                                Id = Guid.NewGuid().ToString(),
                                Name = myTask.Name,
                                Note = myTask.Note,
                                Priority = myTask.Priority,
                                OperationTypeId = myTask.OperationType?.Id,
                                OperationType = myTask.OperationType,
                                OrderId = Guid.NewGuid().ToString(),
                            };
            (_orderItemService as MockServiceOrderItemService)?.AddOrderItem(orderItem);

            var task = _CreateTask(Guid.NewGuid().ToString(), orderItem, myTask.System, await _contactService.GetContactAsync(myTask.ContactId), MockEmployeeService.LoggedEmployeeId, null, myTask.Start, myTask.End, 1);
            task.IsUnplannedTask = true;
            task.ReferenceOrder = myTask.ReferenceOrder;
            _tasks.Add(task);
        }

        public async Task<Result> CanFinishTaskAsync(IMyTask myTask)
        {
            // The demo operation types carry no local id, so no task needs a protocol before it is
            // finished.
            if (myTask == null)
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
            if (myTask.Status == IndmConfirmationStatus.Finished)
                return Result.Fail(new Error(Localizer.GetText("Msg_TaskIsAlreadyFinished")));
            if (myTask.UserTaskRole == UserTaskRole.Assistant)
                return Result.Fail(new Error(Localizer.GetText("Msg_OnlyManagerCanFinishTask")));
            if (!await _checkListService.IsMandatoryItemsDoneAsync(myTask))
                return Result.Fail(new Error(Localizer.GetText("Msg_MandatoryChecklist")));

            return Result.Ok();
        }

        public Result CanRejectTask(IMyTask aTask)
        {
            if (aTask == null)
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
            if (aTask.UserTaskRole == UserTaskRole.Assistant)
                return Result.Fail(new Error(Localizer.GetText("Msg_OnlyManagerCanRejectTask")));

            return Result.Ok();
        }

        public Result CanRestartTask(IMyTask aTask)
        {
            if (aTask == null)
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
            if (aTask.UserTaskRole == UserTaskRole.Assistant)
                return Result.Fail(new Error(Localizer.GetText("Msg_OnlyManagerCanRestartTask")));

            return Result.Ok();
        }

        public async Task<Result<IndmConfirmationStatus>> GetTaskStatus(string myTaskId)
        {
            var task = _tasks.FirstOrDefault(x => x.Id == myTaskId);
            if (task != null)
                return Result.Ok(task.Status);
            return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
        }

        /// <summary>
        /// True as soon as one assistant task has no time entries other than scheduled ones; ra5
        /// has none at all.
        /// </summary>
        public async Task<bool> HasAssistantsEmptyTimeEntries(IMyTask myTask)
        {
            foreach (var at in await GetAssistentsTasksAsync(myTask))
            {
                if ((await _workingTimeService.GetWorkingTimesAsync(at, IndmConfirmationObjectType.Actual)).Count(x => x.Status != WorkingTimeStatus.Scheduled) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The view rows the protocols read, built from the stored tasks.
        /// </summary>
        public async Task<List<MyTaskView>> GetMyTaskView()
        {
            return _tasks.Select(t => new MyTaskView
                                      {
                                          Id = t.Id,
                                          EmployeeId = t.EmployeeId,
                                          Status = t.Status,
                                          Start = t.Start,
                                          OrderId = t.OrderId,
                                          OrderItemId = t.OrderItemId,
                                          OrderItemReference = t.OrderItemReference,
                                      }).ToList();
        }
    }
}
