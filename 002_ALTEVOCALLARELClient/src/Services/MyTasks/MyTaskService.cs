/*
 * Manages the logged-in employee's task list, which is a local view table (MyTaskDataView) keyed
 * by resource allocation id and mirrored onto service or project resource allocation records.
 * CreateUnplannedTask inserts a service order, an order item, plan and actual confirmation
 * objects, a resource allocation and optionally copied materials and service codes. It syncs them
 * and, if any step throws, deletes them again in reverse order; only after success does it add a
 * view row. GetTasksAsync syncs, then rebuilds task objects from view rows, with roles derived
 * from the manager id. Status edits and working-time events write the status to the allocation
 * record and the view row together.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Settings;
using ALTEVO.CALLAREL.Client.Interfaces.UnplannedTask;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Models.MyTasks;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project;
using WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Enums.Confirmation;
using WELDAVIK.DataModel.View;
using FluentResults;
using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.MyTasks
{
    /// <summary>
    /// The constructor subscribes the instance to WorkingTimeChangedEvent, so a status
    /// recalculation can start from outside any call made on this service.
    /// </summary>
    public class MyTaskService : IMyTaskService
    {
        #region Variables

        /// <summary>
        /// Supplies the quantity unit local id that new confirmation objects get as their volume
        /// unit.
        /// </summary>
        private readonly IWorkingTimeSettings _workingTimeSettings;
        private readonly IAnalyticLogger _logger;
        /// <summary>
        /// Answers the licence feature checks that filter the task list in GetTasksAsync.
        /// </summary>
        private ILocalEnvironmentService _localEnvironmentService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Used only to read the working-time entries of assistant tasks in
        /// HasAssistantsEmptyTimeEntries.
        /// </summary>
        private readonly IWorkingTimeService _workingTimeService;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Table access for every record type this service reads, creates, syncs or deletes.
        /// </summary>
        private IAppDataContext DataContext { get; }
        private IMyTaskSettings MyTaskSettings { get; }
        private IServiceOrderItemService OrderItemService { get; }
        private ICheckListService CheckListService { get; }
        private IProtocolService ProtocolService { get; }
        private ILocalizer Localizer { get; }
        private IContactService ContactService { get; }
        private IEmployeeService EmployeeService { get; }

        /// <summary>
        /// True while the task view table reports either a sync or a purge in progress.
        /// </summary>
        public bool IsSynchronizing => DataContext.MyTaskDataView.IsSynchronizing || DataContext.MyTaskDataView.IsPurging;

        #endregion Properties

        #region Constructors

        public MyTaskService(
            IAppDataContext dataContext,
            IMyTaskSettings myTaskSettings,
            IWorkingTimeSettings workingTimeSettings,
            IServiceOrderItemService orderItemService,
            ICheckListService checkListService,
            IContactService contactService,
            IEmployeeService employeeService,
            ILocalizer localizer,
            IEventAggregator eventAggregator,
            IAnalyticLogger logger,
            ILocalEnvironmentService localEnvironmentService,
            IWorkingTimeService workingTimeService
            )
        {
            Ensure.NotNull(dataContext);
            Ensure.NotNull(myTaskSettings);
            Ensure.NotNull(orderItemService);
            Ensure.NotNull(checkListService);
            Ensure.NotNull(contactService);
            Ensure.NotNull(employeeService);
            Ensure.NotNull(workingTimeService);
            Ensure.NotNull(localizer);
            _localEnvironmentService = Ensure.NotNull(localEnvironmentService);
            _workingTimeService = workingTimeService;

            DataContext = dataContext;
            MyTaskSettings = myTaskSettings;
            OrderItemService = orderItemService;
            CheckListService = checkListService;
            ContactService = contactService;
            EmployeeService = employeeService;
            Localizer = localizer;
            _eventAggregator = Ensure.NotNull(eventAggregator);
            _workingTimeSettings = Ensure.NotNull(workingTimeSettings);
            _logger = Ensure.NotNull(logger);
            // Prism's Subscribe takes a plain action, so this async lambda runs as async void and
            // nothing awaits it. The try/catch is where a failed status recalculation gets logged
            // instead of escaping, for example a status that the switch in
            // _GetStatusByWorkingTimes rejects. The event payload is a resource allocation id.
            _eventAggregator?.GetEvent<WorkingTimeChangedEvent>().Subscribe(async (v) =>
            {
                try
                {
                    await HandleWorkingTimeChanged(v);
                }
                catch (Exception ex)
                {
                    _logger.Log(AnalyticsName.DataSave, $"Working time change for '{v}' could not be handled: {ex.Message}");
                }
            });
        }
        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Creates an unplanned task.
        /// Creates service order, service order item, service plan (ResourceAllocation) and actual confirmation object (plan and actual are same).
        /// Creates service code items, materials and contacts depends on param parameter.
        /// Copies time working time- if set so.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public async Task CreateUnplannedTask(IMyTask item, UnplannedTaskCreationParams param)
        {
            // A null item returns silently, so the caller gets no signal that nothing was created.
            if (item == null)
                return;

            // The logged-in employee becomes the resource allocation's employee. That makes the
            // new task the caller's own (IsMyTask) when the list is rebuilt.
            var employee = await EmployeeService.GetLoggedEmployee();
            // Each record is declared outside the try so the catch block can tell which ones were
            // already inserted. A null record or an empty list means that creation step never
            // completed.
            IsdmConfirmationServiceOrderItem orderItem = null;
            IndmConfirmationObject plan = null;
            IsdmConfirmationServiceResourceAllocation ra = null;
            List<IndmConfirmationObject> actuals = new List<IndmConfirmationObject>();
            List<IndmConfirmationMaterial> materials = new List<IndmConfirmationMaterial>();
            List<IndmConfirmationServiceCodeItem> serviceCodes = new List<IndmConfirmationServiceCodeItem>();
            IsdmConfirmationServiceOrder order = null;
            IsdmConfirmationHeader header = null;


            try
            {
                //1/2 Create SO and SOI, plan and actuals
                order = await _CreateNewServiceOrder(item);
                orderItem = await _CreateNewServiceOrderItem(item, order);
                // Called without a resource allocation, this produces the Plan object. The
                // allocation created next points to it through IndmPlanId; the plan does not point
                // to the allocation.
                plan = await _CreateNewConfirmationObject(item);
                ra = await _CreateNewServiceResourceAllocation(item, plan, orderItem, employee);

                // A fresh actual is made from the item's start and end when there is no reference
                // order or copying is off. Otherwise item.Id is treated as the copy source's
                // resource allocation id. All of that source's actual confirmation objects are
                // cloned onto the new allocation without start and end times, and a fresh actual
                // is made only if the source had none.
                if (item.ReferenceOrder.IsNullOrWhiteSpace() || !param.IsCopyWorkingTimes)
                {
                    var act = await _CreateNewConfirmationObject(item, ra);
                    actuals.Add(act);
                }
                else
                {
                    var existingActuals = (await DataContext.IndmConfirmationObject.GetAllAsync(x => x.IndmActualResourceAllocationId == item.Id)).ToList();
                    if (existingActuals.Any())
                    {
                        foreach (var original in existingActuals)
                        {
                            var plannedCopy = await _CreateCopyOfConfirmationObject(original, ra);
                            actuals.Add(plannedCopy);
                        }
                    }
                    else
                    {
                        var plan2 = await _CreateNewConfirmationObject(item, ra);
                        actuals.Add(plan2);
                    }
                }

                // Unlike the working-time branch, this checks only for null. An empty reference
                // order string therefore still lets materials and service codes be copied when
                // their flags are set.
                if (item.ReferenceOrder != null)
                {
                    //2.2 copy materials from copy source
                    if (param.IsCopyMaterials)
                    {
                        // Materials are found through their plan allocation id and service codes
                        // through IndmConfirmationResourceAllocationId, both matched against
                        // item.Id.
                        var existingMaterials = (await DataContext.IndmConfirmationMaterial.GetAllAsync(x => x.IndmPlanResourceAllocationId == item.Id)).ToList();
                        foreach (var orig in existingMaterials)
                        {
                            var copy = await _CreateCopyOfMaterial(orig, ra);
                            materials.Add(copy);
                        }
                    }

                    //2.3 copy service codes from copy source
                    if (param.IsCopyServiceCodes)
                    {
                        var existingCodes = (await DataContext.IndmConfirmationServiceCodeItem.GetAllAsync(x => x.IndmConfirmationResourceAllocationId == item.Id)).ToList();
                        foreach (var orig in existingCodes)
                        {
                            var copy = await _CreateCopyOfServiceCode(orig, ra);
                            serviceCodes.Add(copy);
                        }
                    }
                }

                //3 create service header (only structure)
                header = await _CreateNewServiceHeader(order);

                // Tables are synced parent first: order, order item, confirmation objects and
                // allocation, then materials, service codes and header. A throw from any sync also
                // lands in the rollback below, which then deletes local records from tables that
                // may already have synced.
                await DataContext.IsdmConfirmationServiceOrder.SyncAsync();
                await DataContext.IsdmConfirmationServiceOrderItem.SyncAsync();
                await DataContext.IndmConfirmationObject.SyncAsync();
                await DataContext.IsdmConfirmationServiceResourceAllocation.SyncAsync();
                await DataContext.IndmConfirmationMaterial.SyncAsync();
                await DataContext.IndmConfirmationServiceCodeItem.SyncAsync();
                await DataContext.IsdmConfirmationHeader.SyncAsync();
            }
            catch (Exception)
            {
                //Rollback
                if (header != null)
                    await DataContext.IsdmConfirmationHeader.DeleteAsync(header);
                // Deletes run in reverse order of creation, so children go before the records they
                // reference. The original exception is rethrown afterwards so the caller still
                // sees the failure. A delete that itself throws replaces the original exception
                // and leaves the remaining records in place.
                if (serviceCodes.Any())
                {
                    foreach (var code in serviceCodes)
                        await DataContext.IndmConfirmationServiceCodeItem.DeleteAsync(code);
                }
                if (materials.Any())
                {
                    foreach (var mat in materials)
                        await DataContext.IndmConfirmationMaterial.DeleteAsync(mat);
                }
                // The plan object is removed separately below because actuals holds only the
                // Actual objects.
                if (actuals.Any())
                {
                    foreach (var act in actuals)
                        await DataContext.IndmConfirmationObject.DeleteAsync(act);
                }
                if (ra != null)
                    await DataContext.IsdmConfirmationServiceResourceAllocation.DeleteAsync(ra);
                if (plan != null)
                    await DataContext.IndmConfirmationObject.DeleteAsync(plan);
                if (orderItem != null)
                    await DataContext.IsdmConfirmationServiceOrderItem.DeleteAsync(orderItem);
                if (order != null)
                    await DataContext.IsdmConfirmationServiceOrder.DeleteAsync(order);

                // A bare throw keeps the original exception and its stack trace.
                throw;
            }

            // This runs outside the try. A failure while adding the view row therefore leaves the
            // synced records in place without a task list entry.
            await _AddUnplannedTaskToMyTaskView(item, order, orderItem, plan, ra);
        }
        /// <summary>
        /// Builds the task list row for the new unplanned task. Its Id is the resource allocation
        /// id, the key that SaveMyTaskAsync, GetTaskStatus and HandleWorkingTimeChanged later use
        /// to find both the allocation and this row. No ManagerId is set, so GetTasksAsync gives
        /// the task the Normal role.
        /// </summary>
        private async Task _AddUnplannedTaskToMyTaskView(IMyTask item, IsdmConfirmationServiceOrder order, IsdmConfirmationServiceOrderItem orderItem, IndmConfirmationObject plan, IsdmConfirmationServiceResourceAllocation ra)
        {
            //init dto
            var dto = new MyTaskView()
            {
                Id = ra.Id,
                InternalNote = ra.IndmNote,
                IsFixed = plan.IndmFixed,
                IsRead = ra.IndmRead,
                IsService = true,
                IsUnplannedTask = true,
                OperationTypeColor = item.OperationType?.Color.ToRgbString(),
                OperationTypeId = item?.OperationType?.Id,
                OperationTypeName = item.OperationType?.Name,
                OrderId = order.Id,
                OrderItemId = orderItem.Id,
                OrderItemName = orderItem.GedmName,
                OrderItemNote = orderItem.IndmNote,
                OrderItemReference = orderItem.GedmLocalId,
                OrderName = order.GedmName,
                OrderReference = order.GedmLocalId,
                OrderReferenceOrder = item.ReferenceOrder,
                OrderItemSpecSerNo = item.OrderItem?.SpecificSerialNo,
                Priority = orderItem.IndmPriority,
                Sequence = ra.IndmOrder,
                Start = plan.IndmStart,
                Status = ra.IndmStatus,
                SystemCity = item.System?.City,
                SystemId = item.System?.Id,
                SystemLocationId = item.System?.LocationId,
                SystemName = item.System?.Name,
                SystemPostCode = item.System?.PostCode,
                SystemReference = item.System?.Reference,
                SystemSerialNumber = item.System?.SerialNumber,
                SystemStreet = item.System?.Street
            };

            //set contact
            if (!item.ContactId.IsNullOrEmpty())
            {
                // Contact fields are copied into the row only when the item names a contact.
                // Otherwise they stay unset, and the list address falls back to the system address
                // or N/A.
                var contact = await ContactService.GetContactAsync(item.ContactId);

                dto.ContactId = item.ContactId;
                dto.ContactCity = contact.City;
                dto.ContactCompany = contact.Company;
                dto.ContactFullName = contact.FullName;
                dto.ContactPostCode = contact.PostCode;
                dto.ContactStreet = contact.Street;
            }

            // EmployeeId comes from the allocation, which means the logged-in employee chosen in
            // CreateUnplannedTask, not from the item.
            dto.EmployeeId = ra.IndmEmployeeId;
            dto.End = plan.IndmEnd;

            await DataContext.MyTaskDataView.InsertAsync(dto);
        }
        /// <summary>
        /// Returns the view rows as stored, with no sync, status filter or licence check, unlike
        /// GetTasksAsync.
        /// </summary>
        public async Task<List<MyTaskView>> GetMyTaskView()
        {
            return (await DataContext.MyTaskDataView.GetAllAsync()).ToList();
        }
        /// <summary>
        /// Passes every defined status value, so no task is filtered out by status.
        /// </summary>
        public async Task<List<IMyTask>> GetTasksAsync()
        {
            var allstatuses = (IndmConfirmationStatus[])Enum.GetValues(typeof(IndmConfirmationStatus));
            return await GetTasksAsync(allstatuses);
        }
        /// <summary>
        /// Each call syncs first and then builds fresh MyTask objects. Repeated calls therefore
        /// return new instances rather than shared ones.
        /// </summary>
        public async Task<List<IMyTask>> GetTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses)
        {
            //Force synchronization here
            await Sync();

            // Both lookups happen once per call and are reused for every row. The employee list
            // resolves Employee and Manager by id.
            var loggedEmployee = await EmployeeService.GetLoggedEmployee();
            var employees = await EmployeeService.GetEmployees();

            // The licence flags are read once per call and used by the row filter below.
            var isServiceLicense = _localEnvironmentService.IsAllowedFeature(Features.CallarelPlanning);
            var isProjectLicense = _localEnvironmentService.IsAllowedFeature(Features.CallarelProjects);

            //Due to a lack of good serializer not all info are in db object, enough for view, one need update it with fresh infos
            var data = (await DataContext.MyTaskDataView.GetAllAsync()).Where(x =>
                {
                    //FI in case licence was changed in runtime show proper data only
                    x.IsService = isServiceLicense || !x.IsService == isProjectLicense;
                    // Where is lazy, so this lambda, including its write to IsService, runs row by
                    // row during the foreach further down. A row is kept only when the recomputed
                    // IsService flag is true and its status is one of withStatuses.
                    return x.IsService && withStatuses.Contains(x.Status);
                });

            //Get all types
            var operationTypes = (await DataContext.IsdmConfigurationOperationType.GetAllAsync()).ToList();

            var tasks = new List<IMyTask>();
            foreach (var dto in data)
            {
                //convert to MyTask
                var t = new MyTask
                {
                    Id = dto.Id,
                    InternalNote = dto.InternalNote,
                    IsFixed = dto.IsFixed,
                    IsRead = dto.IsRead,
                    IsService = dto.IsService,
                    IsUnplannedTask = dto.IsUnplannedTask,
                    Name = dto.OrderItemName,
                    Reference = dto.OrderReference,
                    Note = dto.OrderItemNote,
                    Priority = dto.Priority,
                    Sequence = dto.Sequence,
                    Status = dto.Status,
                    Start = dto.Start,
                    End = dto.End,
                    EmployeeId = dto.EmployeeId,
                };

                // IsMyTask is set only for rows that have an employee; a row without one keeps the
                // MyTask default. An employee id missing from the employee list leaves Employee
                // unset.
                if (!t.EmployeeId.IsNullOrEmpty())
                {
                    t.IsMyTask = t.EmployeeId == loggedEmployee.Id;

                    var employee = employees.FirstOrDefault(x => x.Id == dto.EmployeeId);
                    if (employee != null)
                        t.Employee = employee;
                }

                //Roles
                t.ManagerId = dto.ManagerId;
                // The role comes from ManagerId: empty gives Normal, the logged-in employee's id
                // gives Manager, and any other id gives Assistant. Example: ManagerId 'E1' with
                // logged-in employee 'E2' makes the task Assistant, which CanFinishTaskAsync,
                // CanRejectTask and CanRestartTask then refuse.
                if (t.ManagerId.IsNullOrEmpty())
                    t.UserTaskRole = UserTaskRole.Normal;
                else
                {
                    t.Manager = employees.FirstOrDefault(x => x.Id == t.ManagerId);
                    if (t.ManagerId == loggedEmployee.Id)
                        t.UserTaskRole = UserTaskRole.Manager;
                    else
                        t.UserTaskRole = UserTaskRole.Assistant;
                }


                //OperationType
                t.OperationType = new OperationType
                {
                    Id = dto.OperationTypeId,
                    Name = dto.OperationTypeName,
                    Color = OrderItemService.GetOperationTypeColor(dto.OperationTypeColor),
                    LocalId = operationTypes.FirstOrDefault(x => x.Id == dto.OperationTypeId)?.GedmLocalId
                };

                //OrderItem
                t.OrderItem = new OrderItem()
                {
                    Id = dto.OrderItemId,
                    Name = dto.OrderItemName,
                    Reference = dto.OrderItemReference,
                    Priority = dto.Priority,
                    Note = dto.OrderItemNote,
                    OperationTypeId = dto.OperationTypeId,
                    OperationType = t.OperationType,
                    OrderId = dto.OrderId,
                    OrderReference = dto.OrderReference,
                    SpecificSerialNo = dto.OrderItemSpecSerNo
                };

                // The flat order item fields repeat the OrderItem object's values, so callers can
                // read either.
                t.OrderItemId = t.OrderItem.Id;
                t.OrderItemName = t.OrderItem.Name;
                t.OrderItemReference = t.OrderItem.Reference;
                t.OrderName = dto.OrderName;
                t.OrderId = dto.OrderId;
                t.OrderReference = dto.OrderReference;
                t.ReferenceOrder = dto.OrderReferenceOrder;
                // A ServiceSystem is created only when the row has a system id. System stays null
                // for tasks without one, and the address fallback below applies.
                if (!dto.SystemId.IsNullOrEmpty())
                {
                    t.System = new ServiceSystem()
                    {
                        Id = dto.SystemId,
                        Name = dto.SystemName,
                        Reference = dto.SystemReference,
                        SerialNumber = dto.SystemSerialNumber,
                        LocationId = dto.SystemLocationId,
                        Street = dto.SystemStreet,
                        City = dto.SystemCity,
                        PostCode = dto.SystemPostCode
                    };
                }

                t.ContactId = dto.ContactId;
                t.ContactFullName = dto.ContactFullName;
                t.Company = dto.ContactCompany;
                t.ContactStreet = dto.ContactStreet;
                t.ContactCity = dto.ContactCity;
                t.ContactPostCode = dto.ContactPostCode;

                //real address if let customer connected on site else system address
                var realAddress = dto.ContactPostCode.IsNullOrEmpty() ? dto.ContactCity : dto.ContactPostCode + " " + dto.ContactCity;
                // Example: postcode '12345' and city 'Town' give '12345 Town'. An empty postcode
                // gives just the city, which may be null. A postcode with a null city gives '12345
                // ', since C# concatenates null as empty. Service tasks prefer the system's
                // CityAndPostCode when System exists and that value is non-null. If everything is
                // null the text is 'N/A'.
                t.AddressPostCodeAndCity = t.IsService ? t.System?.CityAndPostCode ?? realAddress ?? "N/A" : realAddress ?? "N/A";

                tasks.Add(t);
            }

            // This runs after all rows are built because it needs the whole list. A task has
            // assistants when any task on the same order item names this task's employee as its
            // manager, which can include the task itself if its ManagerId equals its EmployeeId.
            foreach (var t in tasks)
                t.HasAssistants = tasks.Any(x => x.OrderItemId == t.OrderItemId && x.ManagerId == t.EmployeeId);

            return tasks;
        }

        /// <summary>
        /// Overload that passes all statuses.
        /// </summary>
        public async Task<List<IMyTask>> GetAssistentsTasksAsync(IMyTask aTask = null)
        {
            var allstatuses = (IndmConfirmationStatus[])Enum.GetValues(typeof(IndmConfirmationStatus));
            return await GetAssistentsTasksAsync(allstatuses, aTask);
        }

        /// <summary>
        /// Returns the tasks in which the logged-in employee is manager (UserTaskRole.Manager).
        /// When aTask is on an order item, only tasks on that same order item are kept and aTask
        /// itself is excluded by id. Otherwise the whole manager set is returned.
        /// </summary>
        public async Task<List<IMyTask>> GetAssistentsTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses, IMyTask aTask = null)
        {
            var tasks = await GetTasksAsync(withStatuses);
            if(aTask != null && !aTask.OrderItemId.IsNullOrEmpty())
                return tasks.Where(t => t.UserTaskRole == UserTaskRole.Manager && t.OrderItemId == aTask.OrderItemId && t.Id != aTask.Id).ToList();
            return tasks.Where(t => t.UserTaskRole == UserTaskRole.Manager).ToList();
        }

        /// <summary>
        /// Same list as GetTasksAsync, narrowed to tasks whose employee is the logged-in employee.
        /// </summary>
        public async Task<List<IMyTask>> GetMyTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses)
        {
            return (await GetTasksAsync(withStatuses)).Where(t => t.IsMyTask).ToList();
        }

        public async Task<List<IMyTask>> GetMyTasksAsync()
        {
            var allstatuses = (IndmConfirmationStatus[])Enum.GetValues(typeof(IndmConfirmationStatus));
            return await GetMyTasksAsync(allstatuses);
        }
        public async Task<ICollection<IOperationType>> GetOperationTypes()
        {
            return await OrderItemService.GetOperationTypes();
        }

        /// <summary>
        /// A null task or a task without a system passes a null system id to the contact service.
        /// </summary>
        public async Task<List<IContact>> GetServiceContacts(IMyTask myTask)
        {
            return await ContactService.GetContactsForServiceSystemAsync(myTask?.System?.Id);
        }
        /// <summary>
        /// The checks run in a fixed order, and the first failing one decides the error text: null
        /// task, already finished, assistant role, open mandatory checklist items, then a missing
        /// protocol for operation types listed in the settings. Only the checklist and protocol
        /// checks read storage.
        /// </summary>
        public async Task<Result> CanFinishTaskAsync(IMyTask item)
        {
            if (item == null)
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
            if (item?.Status == IndmConfirmationStatus.Finished)
                return Result.Fail(new Error(Localizer.GetText("Msg_TaskIsAlreadyFinished")));
            if (item.UserTaskRole == UserTaskRole.Assistant)
                return Result.Fail(new Error(Localizer.GetText("Msg_OnlyManagerCanFinishTask")));
            if (!await CheckListService.IsMandatoryItemsDoneAsync(item))
                return Result.Fail(new Error(Localizer.GetText("Msg_MandatoryChecklist")));

            // The settings string is split on the settings delimiter with empty entries dropped.
            // Each entry is trimmed and upper-cased before comparison, while LocalId is only
            // upper-cased. Example: an entry ' rep ' matches LocalId 'Rep' but not 'Rep '.
            var orderTypesWithRequiredProtocol = MyTaskSettings.OrderTypesWithRequiredProtocolBeforeTaskCompletion
                .Split(new[] { AppConstants.SettingsStringDelimiter }, StringSplitOptions.RemoveEmptyEntries).ToList();

            // A task whose operation type has no LocalId never needs a protocol. This covers a
            // type not found in the configuration when the list was built.
            if (item.OperationType?.LocalId != null && orderTypesWithRequiredProtocol.Any(x => x.ToUpper().Trim() == item.OperationType.LocalId.ToUpper()))
            {
                if (!await HasProtocols(item))
                    return Result.Fail(new Error(Localizer.GetText("Msg_ProtocolRequired")));
            }
            return Result.Ok();
        }

        /// <summary>
        /// Rejecting, and restarting below, are refused only for a null task or the Assistant role;
        /// status is not checked.
        /// </summary>
        public Result CanRejectTask(IMyTask aTask)
        {
            if (aTask == null)
                return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
            if(aTask.UserTaskRole == UserTaskRole.Assistant)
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
        /// <summary>
        /// Returns the task status in a database.
        /// </summary>
        /// <param name="myTaskId"></param>
        /// <returns></returns>
        public async Task<Result<IndmConfirmationStatus>> GetTaskStatus(string myTaskId)
        {
            // Reads the status from the view row, not from the resource allocation.
            // SaveMyTaskAsync and HandleWorkingTimeChanged write the status to both when both
            // records exist.
            var myTask = await DataContext.MyTaskDataView.GetAsync(x => x.Id == myTaskId);
            if (myTask != null)
                return Result.Ok(myTask.Status);
            return Result.Fail(new RecordIsNullError(Localizer.GetText("Ent_MyTask")));
        }
        /// <summary>
        /// An attachment counts as a protocol when its type is Protocol or PartialProtocol and it
        /// matches both the order item id and the task id as resource allocation id. Any exception
        /// yields false, which CanFinishTaskAsync reports as a missing protocol.
        /// </summary>
        public async Task<bool> HasProtocols(IMyTask myTask)
        {
            try
            {
                var hasProto = !(await DataContext.LocalAttachment.GetAllAsync(t => t.OrderItemId == myTask.OrderItemId && t.ResourceAllocationId == myTask.Id && (t.AttachmentType == IndmAttachmentType.Protocol || t.AttachmentType == IndmAttachmentType.PartialProtocol))).IsNullOrEmpty();
                return hasProto;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Time entries can changed status so just check if the new one can be done
        /// </summary>
        /// <param name="resourceAllocationId"></param>
        /// <returns></returns>
        public async Task HandleWorkingTimeChanged(string resourceAllocationId)
        {
            // Looks in the service allocations first and falls back to the project allocations
            // only when no service allocation has this id. An id found in neither table changes
            // nothing.
            var myTaskForService = await DataContext.IsdmConfirmationServiceResourceAllocation.GetAsync(resourceAllocationId);
            if (myTaskForService != null)
            {
                // The allocation is written, synced and mirrored to the view only when the derived
                // status differs. A repeated event with unchanged times therefore causes no writes
                // and no TaskStatusUpdatedEvent.
                var newStatus = await _GetStatusByWorkingTimes(resourceAllocationId, myTaskForService.IndmStatus);
                if (myTaskForService.IndmStatus != newStatus)
                {
                    myTaskForService.IndmStatus = newStatus;
                    await DataContext.IsdmConfirmationServiceResourceAllocation.UpdateAsync(myTaskForService);
                    await DataContext.IsdmConfirmationServiceResourceAllocation.SyncAsync(false);
                    // The event is published only when a view row exists, so subscribers are not
                    // told about allocations missing from the task list.
                    var myTaskView = await DataContext.MyTaskDataView.GetAsync(resourceAllocationId);
                    if (myTaskView != null)
                    {
                        myTaskView.Status = newStatus;
                        await DataContext.MyTaskDataView.UpdateAsync(myTaskView);
                        _eventAggregator.GetEvent<TaskStatusUpdatedEvent>().Publish(resourceAllocationId);

                    }
                }
            }
            else
            {
                // Same steps as the service branch, on the project allocation table.
                var myTaskForProject = await DataContext.IsdmConfirmationProjectResourceAllocation.GetAsync(resourceAllocationId);
                if (myTaskForProject != null)
                {
                    var newStatus = await _GetStatusByWorkingTimes(resourceAllocationId, myTaskForProject.IndmStatus);
                    if (myTaskForProject.IndmStatus != newStatus)
                    {
                        myTaskForProject.IndmStatus = newStatus;
                        await DataContext.IsdmConfirmationProjectResourceAllocation.UpdateAsync(myTaskForProject);
                        await DataContext.IsdmConfirmationProjectResourceAllocation.SyncAsync(false);
                        var myTaskView = await DataContext.MyTaskDataView.GetAsync(resourceAllocationId);
                        if (myTaskView != null)
                        {
                            myTaskView.Status = newStatus;
                            await DataContext.MyTaskDataView.UpdateAsync(myTaskView);
                            _eventAggregator.GetEvent<TaskStatusUpdatedEvent>().Publish(resourceAllocationId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves a MyTask
        /// </summary>
        /// <param name="myTask"></param>
        /// <returns></returns>
        public async Task<Result> SaveMyTaskAsync(IMyTask myTask)
        {

            // An empty id fails with an insert error before anything is read. A non-empty id is
            // used as the resource allocation id in either table.
            if (myTask.Id.IsNullOrEmpty())
                return Result.Fail(new InsertError(Localizer.GetText("Ent_MyTask")));
            try
            {
                // IsService picks the table that holds the allocation. Only IsRead, Status and
                // Sequence are written back; other MyTask edits are not stored by this method.
                if (myTask.IsService)
                {
                    var ra = await DataContext.IsdmConfirmationServiceResourceAllocation.GetAsync(myTask.Id);
                    // A missing allocation is skipped without error, and the view row below is
                    // still updated.
                    if (ra != null)
                    {
                        //only allow to change certain fields manually on script service
                        ra.IndmRead = myTask.IsRead;
                        ra.IndmStatus = myTask.Status;
                        ra.IndmOrder = myTask.Sequence;

                        await DataContext.IsdmConfirmationServiceResourceAllocation.UpdateAsync(ra);
                        await DataContext.IsdmConfirmationServiceResourceAllocation.SyncAsync(false);
                    }
                }
                else
                {
                    var ra = await DataContext.IsdmConfirmationProjectResourceAllocation.GetAsync(myTask.Id);
                    if (ra != null)
                    {
                        //only allow to change certain fields manually on script service
                        ra.IndmRead = myTask.IsRead;
                        ra.IndmStatus = myTask.Status;
                        ra.IndmOrder = myTask.Sequence;

                        await DataContext.IsdmConfirmationProjectResourceAllocation.UpdateAsync(ra);
                        await DataContext.IsdmConfirmationProjectResourceAllocation.SyncAsync(false);
                    }
                }

                var taskView = await DataContext.MyTaskDataView.GetAsync(myTask.Id);
                if (taskView != null)
                {
                    taskView.IsRead = myTask.IsRead;
                    taskView.Status = myTask.Status;
                    taskView.Sequence = myTask.Sequence;
                    await DataContext.MyTaskDataView.UpdateAsync(taskView);
                }
                return Result.Ok();
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed Result that carries it as the cause and is logged
                // at Information level. Callers must check the result rather than catch.
                return Result.Fail(new UpdateError(Localizer.GetText("Ent_MyTask"), myTask.Id).CausedBy(ex)).Log(AnalyticsName.DataSave, LogLevel.Information);
            }
        }
        /// <summary>
        /// Saves IsRead flag in MyTask
        /// </summary>
        /// <param name="myTask"></param>
        /// <returns></returns>
        public async Task SetIsRead(IMyTask myTask)
        {
            // Saves only when the task is still unread. The flag is set on the passed object
            // before saving and stays true even if SaveMyTaskAsync returns a failure, because that
            // result is discarded.
            if (!myTask.IsRead)
            {
                myTask.IsRead = true;
                await SaveMyTaskAsync(myTask);
            }
        }

        /// <summary>
        /// Runs only when the view table's CanSyncAsync allows it, with force passed through. The
        /// view is purged before it is resynced, then employee resources and both allocation tables
        /// are synced.
        /// </summary>
        public async Task Sync(bool force = false)
        {
            if (await DataContext.MyTaskDataView.CanSyncAsync(force))
            {
                await DataContext.MyTaskDataView.PurgeAsync();
                await DataContext.MyTaskDataView.SyncAsync();
                await DataContext.IsdmConfigurationEmployeeResource.SyncAsync();
                await DataContext.IsdmConfirmationServiceResourceAllocation.SyncAsync();
                await DataContext.IsdmConfirmationProjectResourceAllocation.SyncAsync();
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// The header carries only ids and the order link. One GUID serves as Id, local id and
        /// global id, the same pattern every create and copy helper below uses.
        /// </summary>
        private async Task<IsdmConfirmationHeader> _CreateNewServiceHeader(IsdmConfirmationServiceOrder order)
        {
            #region IsdmConfirmationOrder
            var newGuid = Guid.NewGuid().ToString();
            var header = new IsdmConfirmationHeader
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,
                IsdmConfirmationServiceOrderId = order?.Id
            };
            await DataContext.IsdmConfirmationHeader.InsertAsync(header);
            return header;
            #endregion IsdmConfirmationServiceCode item
        }
        /// <summary>
        /// Copies every property except the listed ones, then gives the copy new ids and attaches
        /// it to the new allocation. GedmSequenceNumberInternal is excluded and never set, so it
        /// keeps whatever value a new instance starts with.
        /// </summary>
        private async Task<IndmConfirmationServiceCodeItem> _CreateCopyOfServiceCode(IndmConfirmationServiceCodeItem originalCode, IsdmConfirmationServiceResourceAllocation ra)
        {
            #region Create IsdmConfirmationServiceCode item

            var newGuid = Guid.NewGuid().ToString();
            var code = new IndmConfirmationServiceCodeItem();
            originalCode.CopyPropertiesTo(code, excludeProperties: new[] { nameof(code.Id), nameof(code.GedmLocalId), nameof(code.GedmSequenceNumberInternal), nameof(code.IndmConfirmationResourceAllocationId) });

            code.Id = newGuid;
            code.GedmLocalId = newGuid;
            code.GedmGlobalId = newGuid;
            code.IndmConfirmationResourceAllocationId = ra.Id;

            await DataContext.IndmConfirmationServiceCodeItem.InsertAsync(code);
            return code;
            #endregion IsdmConfirmationServiceCode item
        }

        /// <summary>
        /// Works like the service code copy, but IndmExternalReferenceId and
        /// IndmActualResourceAllocationId are also left out. The copy is therefore tied to the new
        /// allocation only as its plan allocation.
        /// </summary>
        private async Task<IndmConfirmationMaterial> _CreateCopyOfMaterial(IndmConfirmationMaterial originalPlan, IsdmConfirmationServiceResourceAllocation ra)
        {
            #region IndmConfirmationMaterial
            var newGuid = Guid.NewGuid().ToString();
            var material = new IndmConfirmationMaterial();
            originalPlan.CopyPropertiesTo(material, excludeProperties: new[] { nameof(material.Id), nameof(material.GedmLocalId), nameof(material.GedmSequenceNumberInternal), nameof(material.IndmPlanResourceAllocationId), nameof(material.IndmExternalReferenceId), nameof(material.IndmActualResourceAllocationId) });

            material.Id = newGuid;
            material.GedmLocalId = newGuid;
            material.GedmGlobalId = newGuid;
            material.IndmPlanResourceAllocationId = ra.Id;

            await DataContext.IndmConfirmationMaterial.InsertAsync(material);
            return material;
            #endregion IndmConfirmationMaterial
        }

        /// <summary>
        /// Carries over name, note, volume, unit, kind of work, pause time, distance and types from
        /// the source actual, but leaves start and end null. The copy thus has duration data
        /// without times, and _GetStatusByWorkingTimes does not count it as running work.
        /// CreateUnplannedTask always passes an allocation here, so the result is an Actual.
        /// </summary>
        private async Task<IndmConfirmationObject> _CreateCopyOfConfirmationObject(IndmConfirmationObject originalActual, IsdmConfirmationServiceResourceAllocation ra)
        {
            #region Create Plan Indm task
            var newGuid = Guid.NewGuid().ToString();
            var task = new IndmConfirmationObject
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,
                GedmName = originalActual.GedmName,
                IndmNote = originalActual.IndmNote,
                IndmStart = null,
                IndmEnd = null,
                IndmVolume = originalActual.IndmVolume,
                IndmVolumeUnitId = originalActual.IndmVolumeUnitId,
                IndmKindOfWork = originalActual.IndmKindOfWork,
                IndmPauseTime = originalActual.IndmPauseTime,
                IndmDistanceTravelled = originalActual.IndmDistanceTravelled,
                IndmObjectType = ra == null ? IndmConfirmationObjectType.Plan : IndmConfirmationObjectType.Actual,
                IndmActualResourceAllocationId = ra?.Id,
                IndmType = originalActual.IndmType,
                GedmEntityType = originalActual.GedmEntityType
            };

            await DataContext.IndmConfirmationObject.InsertAsync(task);
            return task;
            #endregion Create Plan Indm task
        }
        /// <summary>
        /// Used for new entries for ServiceMobile (Planning and Actual times)
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ra"></param>
        /// <returns></returns>
        private async Task<IndmConfirmationObject> _CreateNewConfirmationObject(IMyTask item, IsdmConfirmationServiceResourceAllocation ra = null)
        {
            #region Create Plan Indm task
            var newGuid = Guid.NewGuid().ToString();
            var task = new IndmConfirmationObject
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,

                GedmName = item.Name,
                IndmNote = item.Note,
                IndmStart = item.Start,
                IndmEnd = item.End,
                IndmVolume = item.Start != null && item.End != null ? (long)(item.End - item.Start)?.TotalSeconds : 0,
                IndmObjectType = ra == null ? IndmConfirmationObjectType.Plan : IndmConfirmationObjectType.Actual,
                IndmActualResourceAllocationId = ra?.Id,
                IndmType = IndmConfirmationType.Productive,
                IndmKindOfWork = IndmKindOfWork.Worktime,
                GedmEntityType = IndmConfirmationOrderApplicationType.ServiceOrder.ToString()
            };

            // The unit is set before insert. If the configured unit is not found, the object is
            // still inserted without a volume unit id, and the mismatch is only logged.
            await _SetVolumeUnitSecond(task);
            await DataContext.IndmConfirmationObject.InsertAsync(task);
            return task;
            #endregion Create Plan Indm task
        }

        /// <summary>
        /// Looks up the quantity unit whose local id equals the working-time setting and stores its
        /// Id. Returns false when none matches.
        /// </summary>
        private async Task<bool> _SetVolumeUnitSecond(IndmConfirmationObject t)
        {
            var quId = _workingTimeSettings.WorkingTimeQuantityUnit;
            var quantityUnit = await DataContext.IsdmConfigurationQuantityUnit.GetAsync(x => x.GedmLocalId == quId);
            if (quantityUnit == null)
            {
                _logger.Log(AnalyticsName.DataInconsistency, $"Quantity Unit for '{quId}' not found in configuration");
                return false;
            }

            t.IndmVolumeUnitId = quantityUnit.Id;
            return true;
        }
        /// <summary>
        /// Every new allocation starts Created, unread, at sequence position 1, and assigned to the
        /// given employee as a person resource. It references the order item and the plan object by
        /// id.
        /// </summary>
        private async Task<IsdmConfirmationServiceResourceAllocation> _CreateNewServiceResourceAllocation(IMyTask item, IndmConfirmationObject task, IsdmConfirmationServiceOrderItem orderItem, IEmployee employee)
        {
            #region Create task ra
            var newGuid = Guid.NewGuid().ToString();
            var ra = new IsdmConfirmationServiceResourceAllocation
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,
                GedmName = item.Name,
                IndmNote = item.Note,
                IndmEmployeeId = employee.Id,
                IsdmConfirmationServiceOrderItemId = orderItem.Id,
                IndmStatus = IndmConfirmationStatus.Created,
                IndmPlanId = task.Id,
                IndmOrder = 1,
                IndmRead = false,
                IndmResourceApplicationType = IndmConfirmationResourceApplicationType.Person,
                GedmEntityType = IndmConfirmationOrderApplicationType.ServiceOrder.ToString()
            };
            await DataContext.IsdmConfirmationServiceResourceAllocation.InsertAsync(ra);
            return ra;
            #endregion Create task ra
        }
        /// <summary>
        /// Priority falls back to Medium when the item has none. The operation type id comes from
        /// the item, and the status starts at Created.
        /// </summary>
        private async Task<IsdmConfirmationServiceOrderItem> _CreateNewServiceOrderItem(IMyTask item, IsdmConfirmationServiceOrder order)
        {
            #region Create Order Item
            var newGuid = Guid.NewGuid().ToString();
            var orderItem = new IsdmConfirmationServiceOrderItem
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,

                GedmName = item?.Name,

                IndmNote = item?.Note,
                IndmOperationTypeId = item?.OperationType?.Id,
                IsdmConfirmationServiceOrderId = order?.Id,
                IndmPriority = item?.Priority ?? WELDAVIK.DataModel.Enums.Confirmation.IndmPriority.Medium,
                IndmStatus = IndmConfirmationStatus.Created,
                IndmOrderApplicationType = IndmConfirmationOrderApplicationType.ServiceOrder,
                GedmEntityType = IndmConfirmationOrderApplicationType.ServiceOrder.ToString()
            };
            await DataContext.IsdmConfirmationServiceOrderItem.InsertAsync(orderItem);
            return orderItem;
            #endregion Create Order Item
        }
        /// <summary>
        /// Marks the order as an unplanned task and copies system, contact and reference order from
        /// the item; each is null when the item lacks it.
        /// </summary>
        private async Task<IsdmConfirmationServiceOrder> _CreateNewServiceOrder(IMyTask item)
        {
            #region Create Order
            var newGuid = Guid.NewGuid().ToString();
            var order = new IsdmConfirmationServiceOrder
            {
                Id = newGuid,
                GedmLocalId = newGuid,
                GedmGlobalId = newGuid,

                IsdmIsUnplannedTask = true,
                IsdmServiceSystemId = item?.System?.Id ?? null, // OrderSelection/SystemSelection
                IndmBusinessPartnerContactId = item?.ContactId ?? null, // OrderSelection/ContactSelection
                GedmName = item?.Name,
                IndmNote = item?.Note,
                IndmStatus = IndmConfirmationStatus.Created,
                IndmOrderApplicationType = IndmConfirmationOrderApplicationType.ServiceOrder,
                GedmEntityType = IndmConfirmationOrderApplicationType.ServiceOrder.ToString(), //Order/GedmEntityType

                IndmReferenceOrder = item?.ReferenceOrder,

            };
            await DataContext.IsdmConfirmationServiceOrder.InsertAsync(order);
            return order;
            #endregion Create Order
        }
        /// <summary>
        /// Derives a status from the allocation's confirmation objects, counting those linked as
        /// actual, residual or external work step. Finished, Rejected and Impediment stay as they
        /// are. Started drops to Created when none of those objects has a start time, and Created
        /// rises to Started when one does. Any other status throws. Example: a Created task with
        /// one linked object whose IndmStart is set returns Started.
        /// </summary>
        private async Task<IndmConfirmationStatus> _GetStatusByWorkingTimes(string resourceAllocationId, IndmConfirmationStatus currentStatus)
        {
            // An empty id cannot match any object, so the current status is returned unchanged.
            if (resourceAllocationId.IsNullOrEmpty())
                return currentStatus;

            switch (currentStatus)
            {
                case IndmConfirmationStatus.Finished:
                case IndmConfirmationStatus.Rejected:
                case IndmConfirmationStatus.Impediment:
                    //only change in user hand anymore
                    break;
                case IndmConfirmationStatus.Started:

                    //somebody still works
                    var waJobs = await DataContext.IndmConfirmationObject.GetAllAsync(
                        t => t.IndmActualResourceAllocationId == resourceAllocationId || t.IndmResidualResourceAllocationId == resourceAllocationId || t.IndmExternalWorkStepReferenceId == resourceAllocationId);
                    if (!waJobs.IsNullOrEmpty() && waJobs.Any(t => t.IndmStart != null))
                    {
                        return currentStatus;
                    }

                    //Last job stopped
                    return IndmConfirmationStatus.Created;
                case IndmConfirmationStatus.Created:
                    var wJobs = await DataContext.IndmConfirmationObject.GetAllAsync(
                        t => t.IndmActualResourceAllocationId == resourceAllocationId || t.IndmResidualResourceAllocationId == resourceAllocationId || t.IndmExternalWorkStepReferenceId == resourceAllocationId);
                    if (!wJobs.IsNullOrEmpty() && wJobs.Any(t => t.IndmStart != null))
                    {
                        return IndmConfirmationStatus.Started;
                    }
                    break;
                default:
                    throw new UnexpectedEnumValueException<IndmConfirmationStatus>(currentStatus);
            }

            return currentStatus;
        }

        /// <summary>
        /// Walks the tasks that GetAssistentsTasksAsync returns for this task's order item. Returns
        /// true at the first task whose actual working times contain no entry other than Scheduled,
        /// including a task with no entries at all. Returns false when every task has such an entry
        /// or the list is empty. Each call re-syncs through GetTasksAsync.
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

        #endregion Private Methods
    }
}
