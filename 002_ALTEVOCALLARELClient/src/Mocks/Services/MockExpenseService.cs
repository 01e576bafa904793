/*
 * In-memory implementation of the expense service. A list of expenses is seeded once in the
 * constructor with one fuel expense, alongside fixed currency and cost type lists. Queries filter
 * that list by id, resource allocation id or working time id, and saving replaces a record by id
 * or appends it. Deletes first remove each attachment of an expense through the attachment
 * service, then drop the record. Both injected services are wrapped in Lazy, so they are resolved
 * only when a method first reads Value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using ALTEVO.CALLAREL.Client.Interfaces.Expenses;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Expenses;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Enums.Confirmation;
using Expense = ALTEVO.CALLAREL.Client.Models.Expense;

namespace ALTEVO.CALLAREL.Client.Mocks.Services
{
    public class MockExpenseService : IExpenseService
    {
        /// <summary>
        /// Single store that every query, save and delete reads or changes in place; the lists
        /// returned by queries are new lists from ToList, but they hold the same Expense instances.
        /// </summary>
        private readonly List<Expense> _records = new List<Expense>();
        private List<IsdmConfigurationCurrency> _currencies;
        private List<ICostType> _costTypes;
        /// <summary>
        /// The constructor only checks that the Lazy wrappers are non-null; the services themselves
        /// are created on first Value access in the delete, count and create methods.
        /// </summary>
        private readonly Lazy<IAttachmentService> _attachmentService;
        private readonly Lazy<IServiceOrderItemService> _orderService;

        public MockExpenseService(Lazy<IAttachmentService> attachmentservice, Lazy<IServiceOrderItemService> orderService)
        {
            _attachmentService = attachmentservice ?? throw new ArgumentNullException(nameof(attachmentservice));
            _orderService = orderService ?? throw new ArgumentNullException(nameof(orderService));
            // Runs once per instance, so each new service starts with exactly one seeded expense.
            _PrepareRecords();
        }

        private void _PrepareRecords()
        {
            var price = 20;

            _currencies = new List<IsdmConfigurationCurrency>()
            {
                new IsdmConfigurationCurrency(){ GedmLocalId = "CZK"},
                new IsdmConfigurationCurrency(){ GedmLocalId = "EUR"},
                new IsdmConfigurationCurrency(){ GedmLocalId = "SKK"},
                new IsdmConfigurationCurrency(){ GedmLocalId = "GBP"},
                new IsdmConfigurationCurrency(){ GedmLocalId = "USD"},
                new IsdmConfigurationCurrency(){ GedmLocalId = "YEN"}
            };
            
            _costTypes = new List<ICostType>()
            {
                new CostType(){ Id = "CostTypeId1", Name = "Parking" },
                new CostType(){ Id = "CostTypeId2", Name = "Hotel" },
                new CostType(){ Id = "CostTypeId3", Name = "Toll" },
                new CostType(){ Id = "CostTypeId4", Name = "Petrol" },
            };
            
            // The working time id and order item come from static members of the other mock
            // services. The allocation id "ra1" is what the task and allocation queries match on,
            // and the cost type is the same Petrol object held in _costTypes.
            _records.Add(new Expense
            {
                Id = Guid.NewGuid().ToString(),
                Price = price,
                CurrencyId = "EUR",
                Name = "fuel",
                CostType = _costTypes.FirstOrDefault(t => t.Id == "CostTypeId4"),
                Note = "super 95, 15 L",
                WorkingTimeId = MockWorkingTimeService.ArrivalTimeId,
                OrderItem = MockServiceOrderItemService.ServiceOrderItem,
                ResourceAllocationId = "ra1",
            });
        }

        /// <summary>
        /// Returns null when no record has the given id.
        /// </summary>
        public async Task<Expense> GetExpenseAsync(string id)
        {
            return _records.FirstOrDefault(x => x.Id == id);
        }

        public async Task<List<Expense>> GetExpensesAsync(IMyTask myTask)
        {
            return _records
                .Where(x => x.ResourceAllocationId == myTask.Id)
                .ToList();
        }

        public async Task<List<Expense>> GetExpensesAsync(string resourceAllocationId)
        {
            return _records
                .Where(x => x.ResourceAllocationId == resourceAllocationId)
                .ToList();
        }

        public async Task SaveExpenseAsync(Expense expense)
        {
            // A missing or blank id marks a new expense; it gets a fresh GUID, written onto the
            // caller's object, so the lookup below finds no match and it is appended.
            if (expense.Id.IsNullOrWhiteSpace())
                expense.Id = Guid.NewGuid().ToString();

            // Matching is by id only; when nothing matches, the passed object itself, not a copy,
            // is added.
            var existing = _records.FirstOrDefault(x => x.Id == expense.Id);

            if (existing != null)
            {
                _records.Replace(existing, expense);
            }
            else
            {
                _records.Add(expense);
            }
        }

        public async Task<FluentResults.Result> DeleteExpenseAsync(Expense expense)
        {
            var record = _records.FirstOrDefault(x => x.Id == expense.Id);

            if (record != null)
            {
                // Attachments are fetched with the passed expense rather than the stored record;
                // both carry the same id. They are removed before the record itself.
                var attachments = await _attachmentService.Value.GetAttachmentsAsync(expense, IndmAttachmentType.Attachment);
                foreach (var attachment in attachments)
                {
                    await _attachmentService.Value.DeleteAttachmentAsync(attachment);
                }
                _records.Remove(record);
            }

            // Ok is returned even when no record had the given id.
            return FluentResults.Result.Ok();
        }

        public async Task<decimal> GetTotalExpenses(IMyTask myTask)
        {
            // Null prices count as zero. For example, two expenses with allocation "ra1" priced 20
            // and null total 20; no matching expense gives zero.
            return _records.Any(x => x.ResourceAllocationId == myTask.Id) ? _records.Where(x => x.ResourceAllocationId == myTask.Id).Sum(x => x.Price.GetValueOrDefault()) : decimal.Zero;
        }

        public Task<List<Expense>> GetExpensesAsync(WorkingTime workingTime)
        {
            // With a null working time the id compared is null, so records with no working time id
            // are returned.
            return Task.FromResult(_records.Where(x => x.WorkingTimeId == workingTime?.Id).ToList());
        }

        public Task<List<IsdmConfigurationCurrency>> GetCurrencies()
        {
            // Hands out the shared list itself, so changes made by a caller show in later calls.
            return Task.FromResult(_currencies);
        }

        public async Task<int> GetExpenseDocumentsCount(Expense expense)
        {
            var attachments = await _attachmentService.Value.GetAttachmentsAsync(expense, IndmAttachmentType.Attachment);
            return attachments.Count;
        }

        public async Task<FluentResults.Result> DeleteExpensesAsync(WorkingTime workingTime)
        {
            // ToList copies the matches first; removing from _records while enumerating a live
            // Where over it would throw.
            var items = _records.Where(x => x.WorkingTimeId == workingTime?.Id).ToList();

            foreach (var item in items)
            {
                var attachments = await _attachmentService.Value.GetAttachmentsAsync(item, IndmAttachmentType.Attachment);
                foreach (var attachment in attachments)
                {
                    await _attachmentService.Value.DeleteAttachmentAsync(attachment);
                }
                _records.Remove(item);
            }
            
            // Also empties the working time's own Expenses collection, if it has one, so it agrees
            // with the store.
            workingTime.Expenses?.Clear();

            return FluentResults.Result.Ok();
        }

        public async Task<IsdmConfigurationCurrency> GetDefaultCurrency()
        {
            // Falls back to the first currency when none is flagged default; with the seeded list
            // that is CZK. First throws if the list is empty.
            return _currencies.FirstOrDefault(x => x.IndmIsDefaultCurrency == true) ?? _currencies.First();
        }

        public async Task<Expense> CreateExpenseAsync(WorkingTime workingTime)
        {
            // Both checks run before anything else, since the order item below is fetched by the
            // resource allocation id.
            Ensure.NotNull(workingTime);
            Ensure.NotNullOrEmpty(workingTime.ResourceAllocationId);

            var defaultCurrency = await GetDefaultCurrency();
            
            // The new expense is not stored and has no Id; SaveExpenseAsync assigns one and adds
            // it.
            var exp = new Expense()
            {
                ResourceAllocationId = workingTime?.ResourceAllocationId,
                WorkingTimeId = workingTime?.Id,
                CurrencyId = defaultCurrency?.GedmLocalId,
                OrderItem = await _orderService.Value.GetOrderItemAsync(workingTime.ResourceAllocationId)
            };
            
            return exp;
        }

        public Task<List<ICostType>> GetCostTypesAsync()
        {
            return Task.FromResult(_costTypes);
        }

        public async Task SyncAsync()
        {
            // Only waits two seconds; no records change.
            await Task.Delay(2000);
        }
    }
}
