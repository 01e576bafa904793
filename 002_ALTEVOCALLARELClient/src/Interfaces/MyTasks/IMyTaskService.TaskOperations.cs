using ALTEVO.CALLAREL.Client.DataAccess;
using WELDAVIK.DataModel.View;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Enums.Confirmation;

using ALTEVO.CALLAREL.Client.Interfaces.UnplannedTask;
namespace ALTEVO.CALLAREL.Client.Interfaces.MyTasks
{
    /// <summary>
    /// Task loading, saving and state checks. The overloads without statuses take no status filter.
    /// </summary>
    public interface IMyTaskService
    {
        /// <summary>
        /// Exposes whether a synchronization is running, so callers can check before starting work.
        /// </summary>
        bool IsSynchronizing { get; }

        Task<List<IMyTask>> GetTasksAsync();

        /// <summary>
        /// Restricts the result to the given confirmation statuses.
        /// </summary>
        Task<List<IMyTask>> GetTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses);

        /// <summary>
        /// Načte úkoly na kterých uživatel vystupuje jako pomocná pozice s přiřazeným stavem 
        /// </summary>
        Task<List<IMyTask>> GetAssistentsTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses, IMyTask aTask = null);


        /// <summary>
        /// Načte úkoly na kterých uživatel vystupuje jako pomocná pozice
        /// </summary>
        Task<List<IMyTask>> GetAssistentsTasksAsync(IMyTask aTask = null);

        /// <summary>
        /// Status-filtered counterpart of GetMyTasksAsync.
        /// </summary>
        Task<List<IMyTask>> GetMyTasksAsync(IEnumerable<IndmConfirmationStatus> withStatuses);

        Task<List<IMyTask>> GetMyTasksAsync();

        Task<List<IContact>> GetServiceContacts(IMyTask myTask);

        /// <summary>
        /// Failures come back as a FluentResults Result rather than as the return value.
        /// </summary>
        Task<Result> SaveMyTaskAsync(IMyTask myTask);

        /// <summary>
        /// Nastaví příznak zda je úkol přečtený.
        /// </summary>
        Task SetIsRead(IMyTask myTask);

        Task<ICollection<IOperationType>> GetOperationTypes();

        Task CreateUnplannedTask(IMyTask myTask, UnplannedTaskCreationParams param);

        /// <summary>
        /// Asynchronous and Result-based, unlike the reject and restart checks, which are
        /// synchronous.
        /// </summary>
        Task<Result> CanFinishTaskAsync(IMyTask myTask);

        /// <summary>
        /// Synchronous Result check, evaluated on the task passed in.
        /// </summary>
        Result CanRejectTask(IMyTask aTask);
        Result CanRestartTask(IMyTask aTask);

        /// <summary>
        /// Looks up a status by task id and wraps it in a Result.
        /// </summary>
        Task<Result<IndmConfirmationStatus>> GetTaskStatus(string myTaskId);

        /// <summary>
        /// Metoda kontroluje, jestli jsou na úkolu vyplněny časové záznamy asistentů
        /// </summary>
        /// <returns>True pokud je u nějakého assistenta úkolu nevyplněný časový záznam, jinak False nebo NULL pokud chyba</returns>
        Task<bool> HasAssistantsEmptyTimeEntries(IMyTask myTask);

        Task<List<MyTaskView>> GetMyTaskView();
    }
}
