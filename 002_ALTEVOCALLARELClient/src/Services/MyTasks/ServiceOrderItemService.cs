/*
 * Builds order-item and operation-type models for task screens from the local data context. Each
 * public lookup first loads the whole operation-type list with GetOperationTypes. It then reads a
 * service or project order-item record and maps it with _GetServiceOrderItem or
 * _GetProjectOrderItem. Those mappers attach an operation type through GetOperationType and fill
 * the order reference from the parent order record. GetOrderItemAsync walks from a resource
 * allocation to its order item, and can fall back to the MyTaskDataView row. Stored colour strings
 * are converted with Xamarin's ColorTypeConverter, with DarkSeaGreen as the fallback.
 */
using ALTEVO.CALLAREL.Client.DataAccess; 
using ALTEVO.CALLAREL.Client.Extensions; 
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;  
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions; 
using ALTEVO.CALLAREL.Client.Models;  
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.View; 
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ALTEVO.CALLAREL.Client.Services.MyTasks
{
    public class ServiceOrderItemService : IServiceOrderItemService
    {
        /// <summary>
        /// Fallback colour for unknown operation types and for colour strings that are empty or
        /// fail to convert. The field is static, so every instance shares it.
        /// </summary>
        private static Color _defaultOperationTypeColor = Color.DarkSeaGreen;

        private readonly IAppDataContext _dataContext;
        private readonly IAnalyticLogger _logger;
        private readonly Lazy<ILocalizer> _localizer;
        private readonly IEmployeeService _employeeService;

        /// <summary>
        /// The localizer is Lazy, so it is only resolved when GetOperationType first needs the
        /// unknown-type label.
        /// </summary>
        public ServiceOrderItemService(
             IAppDataContext dataContext,
             IAnalyticLogger logger,
             Lazy<ILocalizer> localizer,
             IEmployeeService employeeService)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
            _employeeService = Ensure.NotNull(employeeService, nameof(employeeService));
        }

        /// <summary>
        /// Looks in the service order-item table first and only then in the project table, so a
        /// service item wins if both share the id. Returns null when neither has it. Operation
        /// types are loaded before the lookup, even when nothing is found.
        /// </summary>
        public async Task<IOrderItem> GetOrderItemByIdAsync(string id)
        {
            Ensure.NotNull(id, null);

            var operationTypes = await GetOperationTypes();

            var serviceOi = await _dataContext.IsdmConfirmationServiceOrderItem.GetAsync(x => x.Id == id);
            if (serviceOi is object)
            {
                return await _GetServiceOrderItem(serviceOi, operationTypes);
            }
            var projectOi = await _dataContext.IsdmConfirmationProjectOrderItem.GetAsync(x => x.Id == id);
            if (projectOi is object)
            {
                return await _GetProjectOrderItem(projectOi, operationTypes);
            }
            return null;
        }

        /// <summary>
        /// Resolves a resource allocation id to its order item. Service allocations are checked
        /// first, and project allocations only when no service allocation matches.
        /// </summary>
        public async Task<IOrderItem> GetOrderItemAsync(string resourceAllocationId)
        {
            Ensure.NotNull(resourceAllocationId, null);

            var operationTypes = await GetOperationTypes();

            var serviceRa = await _dataContext.IsdmConfirmationServiceResourceAllocation.GetAsync(x => x.Id == resourceAllocationId);
            if (serviceRa is object)
            {
                var serviceOi = await _dataContext.IsdmConfirmationServiceOrderItem.GetAsync(x => x.Id == serviceRa.IsdmConfirmationServiceOrderItemId);
                if (serviceOi is object)
                {
                    return await _GetServiceOrderItem(serviceOi, operationTypes);
                }
                // Reached when the service allocation exists but its order item does not. If the
                // allocation's time manager is the logged-in employee, the item is rebuilt from
                // the MyTaskDataView row instead. Otherwise the gap is logged as a data
                // inconsistency and null is returned.
                var loggedEmployee = await _employeeService.GetLoggedEmployee();
                if (serviceRa.IndmTimeManagerId == loggedEmployee.Id)
                {
                   // The view row is looked up by the resource allocation id, not by the order
                   // item id. A missing row makes the MyTaskView overload return null.
                   var myTaskRecord = await _dataContext.MyTaskDataView.GetAsync(x => x.Id == resourceAllocationId);
                    return await _GetServiceOrderItem(myTaskRecord, operationTypes);
                }
                else
                {
                    _logger.Log(AnalyticsName.DataInconsistency, $"Service order item with ID='{serviceRa.IsdmConfirmationServiceOrderItemId}' for resource allocation ID ='{serviceRa.Id}' not found");
                }
            }
            else
            {
                // A project allocation whose order item is missing returns null without logging,
                // unlike the service branch.
                var projectRa = await _dataContext.IsdmConfirmationProjectResourceAllocation.GetAsync(x => x.Id == resourceAllocationId);
                if (projectRa is object)
                {
                    var projectOi = await _dataContext.IsdmConfirmationProjectOrderItem.GetAsync(x => x.Id == projectRa.IsdmConfirmationProjectOrderItemId);
                    if (projectOi is object)
                    {
                        return await _GetProjectOrderItem(projectOi, operationTypes);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the service order-item table is queried, so project items are never returned, and
        /// an unknown order id gives an empty list. Items are mapped one after another, and each
        /// one awaits its own parent-order read.
        /// </summary>
        public async Task<List<IOrderItem>> GetOrderItemsForOrderAsync(string orderId)
        {
            var operationTypes = await GetOperationTypes();

            var orderitems = (await _dataContext.IsdmConfirmationServiceOrderItem.GetAllAsync(x => x.IsdmConfirmationServiceOrderId == orderId)).ToList();

            var list = new List<IOrderItem>();

            foreach (var item in orderitems)
            {
                var orderitem = await _GetServiceOrderItem(item, operationTypes);
                list.Add(orderitem);
            }

            return list;
        }

        /// <summary>
        /// Maps a project record to ProjectOrderItem and returns null for a null record. OrderId
        /// and ProjectOrderId both receive the project order id.
        /// </summary>
        private async Task<IOrderItem> _GetProjectOrderItem(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Project.IsdmConfirmationProjectOrderItem item, ICollection<IOperationType> operationTypes)
        {
            if (item is null)
            {
                return null;
            }

            var orderItem = new ProjectOrderItem()
            {
                Id = item.Id,
                Note = item.IndmNote,
                Reference = item.GedmLocalId,
                Name = item.GedmName,
                Start = item.IsdmTaskStart,
                End = item.IsdmTaskEnd,
                Priority = item.IndmPriority,
                OperationTypeId = item.IndmOperationTypeId,
                OperationType = GetOperationType(item.IndmOperationTypeId, operationTypes),
                UserPositionName = item.IndmUserPositionName,
                OrderId = item.IsdmConfirmationProjectOrderId,
                ProjectOrderId = item.IsdmConfirmationProjectOrderId
            };


            // The parent order is read by OrderId. If it is missing, OrderReference stays unset
            // and the item is still returned.
            var orderRecord = await _dataContext.IsdmConfirmationProjectOrder.GetAsync(orderItem.OrderId);
            if (orderRecord is object)
            {
                orderItem.OrderReference = orderRecord.GedmLocalId;
            }
            return orderItem;
        }

        /// <summary>
        /// Maps a stored service order-item record, including priority, user position name and
        /// billing type. A null record gives null.
        /// </summary>
        private async Task<IOrderItem> _GetServiceOrderItem(WELDAVIK.DataModel.Confirmation.Confirmation.Isdm.Service.IsdmConfirmationServiceOrderItem item, ICollection<IOperationType> operationTypes)
        {
            if (item is null)
            {
                return null;
            }

            var orderItem = new ServiceOrderItem()
            {
                Id = item.Id,
                Reference = item.GedmLocalId,
                Note = item.IndmNote,
                Name = item.GedmName,
                Priority = item.IndmPriority,
                OperationTypeId = item.IndmOperationTypeId,
                OperationType = GetOperationType(item.IndmOperationTypeId, operationTypes),
                UserPositionName = item.IndmUserPositionName,
                ServiceOrderId = item.IsdmConfirmationServiceOrderId,
                BillingType = item.IndmBillingTypeId
            };


            var orderRecord = await _dataContext.IsdmConfirmationServiceOrder.GetAsync(orderItem.OrderId);
            if (orderRecord is object)
            {
                orderItem.OrderReference = orderRecord.GedmLocalId;
                // A null unplanned flag on the parent order counts as false.
                orderItem.IsOrderUnplanned = orderRecord.IsdmIsUnplannedTask ?? false;
            }
            return orderItem;
        }

        /// <summary>
        /// Builds a reduced ServiceOrderItem from a task-view row. Priority, user position name and
        /// billing type are left unset, unlike the record-based overload.
        /// </summary>
        private async Task<IOrderItem> _GetServiceOrderItem(MyTaskView myTaskRecord, ICollection<IOperationType> operationTypes)
        {
            if (myTaskRecord is null)
            {
                return null;
            }

            var orderItem = new ServiceOrderItem()
            {
                Id = myTaskRecord.OrderItemId,
                Reference = myTaskRecord.OrderItemReference,
                Note = myTaskRecord.OrderItemNote,
                Name = myTaskRecord.OrderItemName,
                OperationTypeId = myTaskRecord.OperationTypeId,
                OperationType = GetOperationType(myTaskRecord.OperationTypeId, operationTypes),
                ServiceOrderId = myTaskRecord.OrderId
            };

            var orderRecord = await _dataContext.IsdmConfirmationServiceOrder.GetAsync(orderItem.OrderId);
            if (orderRecord is object)
            {
                orderItem.OrderReference = orderRecord.GedmLocalId;
                orderItem.IsOrderUnplanned = orderRecord.IsdmIsUnplannedTask ?? false;
            }
            return orderItem;
        }

        /// <summary>
        /// Does a linear search by id. A null collection or no match yields a new placeholder with
        /// null Id and LocalId, the localized "Lbl_OperationTypeUnknown" text and the default
        /// colour. A fresh placeholder is built on each call.
        /// </summary>
        public IOperationType GetOperationType(string id, ICollection<IOperationType> operationTypes)
        {
            var operationType = operationTypes?.FirstOrDefault(x => x.Id == id);
            if (operationType is object)
            {
                return operationType;
            }
            return new OperationType
            {
                Id = null,
                Name = _localizer.Value.GetText("Lbl_OperationTypeUnknown"),
                Color = _defaultOperationTypeColor,
                LocalId = null
            };
        }

        /// <summary>
        /// Reads all operation-type records and converts each one, including its colour. The
        /// order-item lookups call this once per request and pass the list to every mapper they
        /// use.
        /// </summary>
        public async Task<ICollection<IOperationType>> GetOperationTypes()
        {
            var operationTypeRecords = await _dataContext.IsdmConfigurationOperationType.GetAllAsync();
            var operationTypes = new List<IOperationType>();
            foreach (var record in operationTypeRecords)
            {
                var operationType = new OperationType
                {
                    Id = record.Id,
                    Name = record.GedmName,
                    Color = GetOperationTypeColor(record.IndmColor),
                    LocalId = record.GedmLocalId,
                    GlobalId = record.GedmGlobalId
                };
                operationTypes.Add(operationType);
            }
            return operationTypes;
        }

        public Color GetOperationTypeColor(string operationTypeColorString)
        {
            // Example: a stored string "255,0,0" is wrapped as "rgb(255,0,0)" before conversion.
            // Strings for which IsNullOrEmpty is true skip conversion and get the default colour.
            if (!operationTypeColorString.IsNullOrEmpty())
            {
                var converter = new ColorTypeConverter();

                try
                {
                    return (Color)converter.ConvertFromInvariantString($"rgb({operationTypeColorString})");
                }
                catch (Exception ex)
                {
                    // A string that fails to convert is logged as a high-priority data
                    // inconsistency and gets the default colour instead of throwing. One bad
                    // record therefore does not abort GetOperationTypes.
                    _logger.Log(AnalyticsName.DataInconsistency, "OperationType has invalid color, conversion to Xamarin.Color failed.", ex, LogPriority.High);
                    return _defaultOperationTypeColor;
                }
            }
            else
            {
                return _defaultOperationTypeColor;
            }

        }
    }
}
