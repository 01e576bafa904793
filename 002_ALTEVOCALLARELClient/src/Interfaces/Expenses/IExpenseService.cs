/*
 * Declares expense handling: reading expenses by id, task, resource allocation or working time,
 * and creating one for a working time. It also covers cost types, currencies, totals, document
 * counts, saving, deleting and syncing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Interfaces.Expenses
{
    public interface IExpenseService
    {
        Task<Expense> GetExpenseAsync(string id);
        Task<Expense> CreateExpenseAsync(WorkingTime workingTime);
        Task<List<Expense>> GetExpensesAsync(IMyTask myTask);
        Task<List<Expense>> GetExpensesAsync(string resourceAllocationId);
        Task<List<ICostType>> GetCostTypesAsync();
        /// <summary>
        /// Returns decimal, which keeps money sums free of binary floating-point rounding.
        /// </summary>
        Task<decimal> GetTotalExpenses(IMyTask myTask);
        Task<List<Expense>> GetExpensesAsync(WorkingTime workingTime);
        Task<int> GetExpenseDocumentsCount(Expense expense);
        Task<IsdmConfigurationCurrency> GetDefaultCurrency();
        Task<List<IsdmConfigurationCurrency>> GetCurrencies();
        Task SaveExpenseAsync(Expense expense);
        /// <summary>
        /// The delete calls return a Result that can carry errors, while SaveExpenseAsync returns a
        /// bare Task.
        /// </summary>
        Task<Result> DeleteExpenseAsync(Expense expense);
        Task<Result> DeleteExpensesAsync(WorkingTime workingTime);
        Task SyncAsync();
    }
}
