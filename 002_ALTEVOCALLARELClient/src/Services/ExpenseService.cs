/*
 * Converts between locally stored confirmation-cost records and Expense models, and reads, saves
 * and deletes them. Reads query the data context's IndmConfirmationCost table and map each record
 * through _ConvertToExpense, which matches its cost type against the configured cost types. They
 * then add the order item from the order item service, and single-item reads also add attachments.
 * Saves build or load a record in _GetIndmConfirmationCost, insert or update it, then call
 * SyncAsync. Deletes remove attachments before the record and return failures as FluentResults
 * errors instead of throwing.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.DataModelLocal;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attachments;
using ALTEVO.CALLAREL.Client.Models.BaseErrors;
using ALTEVO.CALLAREL.Client.Models.Expenses;
using WELDAVIK.DataModel.Configuration.Configuration.Indm;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Confirmation.Confirmation.Indm;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services
{
    public class ExpenseService : IExpenseService
    {
        private readonly IAppDataContext _dataContext;
        /// <summary>
        /// Lazy wrappers defer resolving these services until their Value is first read; the
        /// constructor never reads them.
        /// </summary>
        private readonly Lazy<IAttachmentService> _attachmentService;
        private readonly Lazy<Logging.Abstractions.IAnalyticLogger> _logger;
        private readonly Lazy<Interfaces.MyTasks.IServiceOrderItemService> _orderItemService;

        ILocalizer Localizer { get; }


        /// <summary>
        /// Every argument is null-checked here, so the rest of the class uses these fields without
        /// further checks.
        /// </summary>
        public ExpenseService(IAppDataContext dataContext, ILocalizer localizer, Lazy<IAttachmentService> attachmentservice, Lazy<IServiceOrderItemService> orderService, Lazy<IAnalyticLogger> logger)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _attachmentService = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            _orderItemService = orderService ?? throw new ArgumentNullException(nameof(orderService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            Localizer = localizer ?? throw new ArgumentNullException(nameof(localizer));
        }

        /// <summary>
        /// Builds an unsaved Expense with an empty Id, so a later SaveExpenseAsync inserts it
        /// rather than updating.
        /// </summary>
        public async Task<Expense> CreateExpenseAsync(WorkingTime workingTime)
        {
            Ensure.NotNull(workingTime);
            Ensure.NotNullOrEmpty(workingTime.ResourceAllocationId);
            // Null when no currency is flagged as default, which leaves CurrencyId null on the new
            // expense.
            var cur = await GetDefaultCurrency();

            var exp = new Expense
            {
                ResourceAllocationId = workingTime?.ResourceAllocationId,
                WorkingTimeId = workingTime?.Id,
                CurrencyId = cur?.GedmLocalId,
                OrderItem = await _orderItemService.Value.GetOrderItemAsync(workingTime.ResourceAllocationId),
            };

            return exp;
        }

        /// <summary>
        /// Returns null for an empty id or an unknown record. It may throw
        /// InconsistentDataException when no resource allocation can be resolved.
        /// </summary>
        public async Task<Expense> GetExpenseAsync(string id)
        {
            if (id.IsNullOrEmpty())
            {
                return null;
            }

            // Syncs before the read, unlike the list overloads, which read local data as it
            // stands.
            await SyncAsync();

            var confirmationCost = await _dataContext.IndmConfirmationCost.GetAsync(id);

            if (confirmationCost is null)
            {
                return null;
            }

            var costTypes = await GetCostTypesAsync();
            var expense = _ConvertToExpense(confirmationCost, costTypes);
            // Example: a record with no resource allocation id and WorkingTimeId "w1" takes the
            // IndmActualResourceAllocationId of confirmation object "w1".
            var resourceAllocationId = await _GetResourceAllocationId(expense);
            var orderItem = await _orderItemService.Value.GetOrderItemAsync(resourceAllocationId);

            expense.OrderItem = orderItem;

            // The result is null-checked because the call may return null, in which case the
            // expense keeps no added attachments.
            var attachments = await _attachmentService.Value.GetAttachmentsAsync(expense, IndmAttachmentType.Attachment);

            if (attachments != null)
            {
                expense.Attachments.AddRange(attachments);
            }

            return expense;
        }

        /// <summary>
        /// The three tables are synced one after another because each call is awaited before the
        /// next starts.
        /// </summary>
        public async Task SyncAsync()
        {
            await _dataContext.IndmConfirmationCost.SyncAsync();
            await _dataContext.IsdmConfigurationCostType.SyncAsync();
            await _dataContext.IsdmConfigurationCurrency.SyncAsync();
        }

        /// <summary>
        /// Selects records by resource allocation id. One order item is fetched once and shared by
        /// every returned expense; an empty id yields an empty list.
        /// </summary>
        public async Task<List<Expense>> GetExpensesAsync(string resourceAllocationId)
        {
            if (resourceAllocationId.IsNullOrEmpty())
            {
                return new List<Expense>();
            }

            var confirmationCosts = await _dataContext.IndmConfirmationCost.GetAllAsync(t => t.IndmConfirmationResourceAllocationId == resourceAllocationId);
            var orderItem = await _orderItemService.Value.GetOrderItemAsync(resourceAllocationId);
            var costTypes = await GetCostTypesAsync();
            var result = new List<Expense>();

            foreach (var confirmationCost in confirmationCosts)
            {
                var expense = _ConvertToExpense(confirmationCost, costTypes);

                // _ConvertToExpense returns null only for a null record, so this skips null
                // entries.
                if (expense != null)
                {
                    expense.OrderItem = orderItem;
                    result.Add(expense);
                }
            }

            return result;
        }

        public async Task<List<Expense>> GetExpensesAsync(IMyTask myTask)
        {
            // The task's Id is used directly as the resource allocation id.
            return await GetExpensesAsync(myTask.Id);
        }

        /// <summary>
        /// Selects records whose IndmConfirmationObjectId equals the working time's Id. The order
        /// item, by contrast, comes from the working time's ResourceAllocationId.
        /// </summary>
        public async Task<List<Expense>> GetExpensesAsync(WorkingTime workingTime)
        {
            if (workingTime is null)
            {
                return new List<Expense>();
            }

            var confirmationCosts = await _dataContext.IndmConfirmationCost.GetAllAsync(t => t.IndmConfirmationObjectId == workingTime.Id);
            var orderItem = await _orderItemService.Value.GetOrderItemAsync(workingTime.ResourceAllocationId);
            var costTypes = await GetCostTypesAsync();
            var result = new List<Expense>();

            foreach (var confirmationCost in confirmationCosts)
            {
                var expense = _ConvertToExpense(confirmationCost, costTypes);

                if (expense != null)
                {
                    expense.OrderItem = orderItem;
                    result.Add(expense);
                }
            }

            return result;
        }

        /// <summary>
        /// Adds up IndmCosts over all of the task's records without regard to currency. Example:
        /// costs 10.5 and 4 give 14.5.
        /// </summary>
        public async Task<decimal> GetTotalExpenses(IMyTask myTask)
        {
            var result = await _dataContext.IndmConfirmationCost.GetAllAsync(t => t.IndmConfirmationResourceAllocationId == myTask.Id);

            if (result.Any())
            {
                return result.Sum(x => x.IndmCosts);
            }

            // No records gives default(decimal), which is 0.
            return default;
        }

        /// <summary>
        /// Drops currencies with a blank GedmLocalId, since that id is what expenses store as
        /// CurrencyId, and orders the rest by it.
        /// </summary>
        public async Task<List<IsdmConfigurationCurrency>> GetCurrencies()
        {
            var result = (await _dataContext.IsdmConfigurationCurrency.GetAllAsync())
                .Where(x => !x.GedmLocalId.IsNullOrWhiteSpace())
                .OrderBy(x => x.GedmLocalId)
                .ToList();
            return result;
        }

        /// <summary>
        /// A null IndmIsDefaultCurrency counts as not default. If several currencies are flagged,
        /// the one with the lowest GedmLocalId in the sorted list wins.
        /// </summary>
        public async Task<IsdmConfigurationCurrency> GetDefaultCurrency()
        {
            var list = await GetCurrencies();
            var result = list
                .FirstOrDefault(x => x.IndmIsDefaultCurrency != null && x.IndmIsDefaultCurrency.Value);
            return result;
        }

        /// <summary>
        /// Counts LocalAttachment rows linked by ExpenseId. A null expense or a blank Id gives 0
        /// without querying.
        /// </summary>
        public async Task<int> GetExpenseDocumentsCount(Expense expense)
        {
            if (expense != null && !expense.Id.IsNullOrWhiteSpace())
            {
                var list = await _dataContext.LocalAttachment.GetAllAsync(x => x.ExpenseId == expense.Id);
                return list.Count;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Copies each configured cost type's GedmName and Id into a CostType. A null or empty
        /// table gives an empty list.
        /// </summary>
        public async Task<List<ICostType>> GetCostTypesAsync()
        {
            var costTypes = await _dataContext.IsdmConfigurationCostType.GetAllAsync();

            if (costTypes.IsNullOrEmpty())
            {
                return new List<ICostType>();
            }

            var result = new List<ICostType>();

            foreach (var costType in costTypes)
            {
                result.Add(new CostType { Name = costType.GedmName, Id = costType.Id });
            }
            return result;
        }

        /// <summary>
        /// Expense.CostType must be set, because _GetIndmConfirmationCost reads CostType.Id.
        /// </summary>
        public async Task SaveExpenseAsync(Expense expense)
        {
            var confirmationCost = await _GetIndmConfirmationCost(expense);

            if (expense.Id.IsNullOrEmpty())
            {
                confirmationCost = await _dataContext.IndmConfirmationCost.InsertAsync(confirmationCost);
                // The generated Id is copied back so that saving the same expense again updates
                // the record instead of inserting a duplicate.
                expense.Id = confirmationCost.Id;
            }
            else
            {
                await _dataContext.IndmConfirmationCost.UpdateAsync(confirmationCost);
            }

            // Syncs after writing so the local change is pushed along with refreshed cost types
            // and currencies.
            await SyncAsync();
        }

        /// <summary>
        /// Deletes the working time's expenses one at a time and keeps going after a failure,
        /// gathering every error into one Result. A null working time finds no expenses and returns
        /// Ok.
        /// </summary>
        public async Task<Result> DeleteExpensesAsync(WorkingTime workingTime)
        {
            var expenses = await GetExpensesAsync(workingTime);

            Result result = Result.Ok();

            if (!expenses.IsNullOrEmpty())
            {
                foreach (var expense in expenses)
                {
                    var res = await DeleteExpenseAsync(expense);

                    if (res.IsFailed)
                    {
                        result.WithErrors(res.Errors);
                    }
                }

                if (result.IsSuccess)
                {
                    // The in-memory list is cleared only when every delete succeeded, so after a
                    // partial failure it still lists the expenses.
                    workingTime.Expenses?.Clear();
                }
            }

            return result;
        }

        /// <summary>
        /// Any exception becomes a failed Result with a DeleteError that carries the localized
        /// entity name and the expense id. The error is logged at Information level.
        /// </summary>
        public async Task<Result> DeleteExpenseAsync(Expense expense)
        {
            try
            {
                // Attachments are removed before the cost record so none are left pointing at a
                // deleted expense.
                var attachments = await _attachmentService.Value.GetAttachmentsAsync(expense, IndmAttachmentType.Attachment);

                foreach (var item in attachments)
                {
                    await _attachmentService.Value.DeleteAttachmentAsync(item);
                }

                await _dataContext.IndmConfirmationCost.DeleteAllAsync(t => t.Id == expense.Id);
                // Only the cost table is synced here, not cost types or currencies.
                await _dataContext.IndmConfirmationCost.SyncAsync();
                return Result.Ok();
            }
            catch (Exception ex)
            {
                return Result.Fail(new DeleteError($"{Localizer.GetText("Ent_Expense")}", expense.Id).CausedBy(ex)).Log(AnalyticsName.DataDelete, Microsoft.Extensions.Logging.LogLevel.Information);
            }
        }

        /// <summary>
        /// CostType stays null when CostTypeId is empty or matches no entry in costTypes.
        /// </summary>
        private Expense _ConvertToExpense(IndmConfirmationCost confirmationCost, ICollection<ICostType> costTypes)
        {
            if (confirmationCost is null)
            {
                return null;
            }

            var expense = new Expense
            {
                Id = confirmationCost.Id,
                Name = confirmationCost.GedmName,
                ResourceAllocationId = confirmationCost.IndmConfirmationResourceAllocationId,
                Note = confirmationCost.IndmNote,
                WorkingTimeId = confirmationCost.IndmConfirmationObjectId,
                CurrencyId = confirmationCost.IndmCostCurrency,
                Price = confirmationCost.IndmCosts,
                CostTypeId = confirmationCost.IndmConfigurationCostTypeId,
            };

            if (!expense.CostTypeId.IsNullOrEmpty())
            {
                expense.CostType = costTypes.FirstOrDefault(t => t.Id == expense.CostTypeId);
            }

            return expense;
        }

        /// <summary>
        /// An empty Id starts a new record with cost factor 1 and empty cost base and type.
        /// Otherwise the stored record is loaded, and a missing one is logged as a data
        /// inconsistency and raises InvalidOperationException.
        /// </summary>
        private async Task<IndmConfirmationCost> _GetIndmConfirmationCost(Expense expense)
        {
            IndmConfirmationCost confirmationCost;

            if (string.IsNullOrEmpty(expense.Id))
            {
                confirmationCost = new IndmConfirmationCost
                {
                    IndmConfirmationResourceAllocationId = expense.ResourceAllocationId,
                    IndmConfirmationObjectId = expense.WorkingTimeId,
                    IndmActualCostFactor = 1,
                    IndmCostBase = string.Empty,
                    IndmCostType = string.Empty,
                };
            }
            else
            {
                confirmationCost = await _dataContext.IndmConfirmationCost.GetAsync(expense.Id);

                if (confirmationCost is null)
                {
                    var message = "Can't load IndmConfirmationCost Id = " + expense.Id;
                    _logger.Value.Log(AnalyticsName.DataInconsistency, message, LogType.Event, Logging.Abstractions.LogLevel.Error, LogPriority.High);
                    throw new InvalidOperationException(message);
                }
            }

            // The editable fields are overwritten on both new and loaded records.
            confirmationCost.GedmName = expense.Name;
            confirmationCost.IndmNote = expense.Note;
            // A null Price is saved as 0.
            confirmationCost.IndmCosts = expense.Price.GetValueOrDefault();
            confirmationCost.IndmCostCurrency = expense.CurrencyId;
            // The cost type id comes from the CostType object, not from expense.CostTypeId.
            confirmationCost.IndmConfigurationCostTypeId = expense.CostType.Id;

            return confirmationCost;
        }

        /// <summary>
        /// Uses the expense's own ResourceAllocationId first. Failing that, it reads the linked
        /// confirmation object's actual allocation id and throws InconsistentDataException when
        /// neither link is available.
        /// </summary>
        private async Task<string> _GetResourceAllocationId(Expense expense)
        {
            if (expense.ResourceAllocationId.IsNullOrEmpty())
            {
                if (expense.WorkingTimeId.IsNullOrEmpty())
                {
                    throw new Interfaces.Exceptions.InconsistentDataException("Expense doesn't contain relation to IndmConfirmationObject or IsdmConfirmationServiceResourceAllocation");
                }

                var confirmationObject = await _dataContext.IndmConfirmationObject.GetAsync(x => x.Id == expense.WorkingTimeId);

                if (confirmationObject != null)
                {
                    return confirmationObject.IndmActualResourceAllocationId;
                }

                throw new Interfaces.Exceptions.InconsistentDataException("Expense doesn't contain relation to IndmConfirmationObject or IsdmConfirmationServiceResourceAllocation");
            }

            return expense.ResourceAllocationId;
        }
    }
}
