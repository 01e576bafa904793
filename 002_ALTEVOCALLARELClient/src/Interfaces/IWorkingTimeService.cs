/*
 * Declares working time operations for tasks, such as creating, reading, saving, deleting,
 * copying, validating and overlap checks, plus expense handling and sync. Calls that can fail
 * return FluentResults Result values, while the add, edit and delete permission checks return
 * bools.
 */
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.NavigationParameters;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IWorkingTimeService
    {
        WorkingTime CreateWorkingTime(IMyTask myTask);

        Task<WorkingTime> GetWorkingTimeAsync(string id, TimeZoneInfo myTaskTimeZone = null);

        Task<List<WorkingTime>> GetWorkingTimesAsync(IMyTask myTask, IndmConfirmationObjectType workingTimeType);

        Task<DateTimeOffset> GetOptimalStartAsync(WorkingTime workingTime);
        /// <summary>
        /// This is synchronous, unlike GetOptimalStartAsync. It takes the start as a date plus an
        /// optional time of day, and its result is nullable.
        /// </summary>
        DateTimeOffset? GetOptimalEnd(WorkingTime workingTime, DateTime startDate, TimeSpan? startTime);

        Task<List<WorkingTime>> GetWorkingTimesAsync(string resourceAllocationId, TimeZoneInfo myTaskTimeZone = null);

        /// <summary>
        /// Both the notification flag (default true) and the time zone (default null) are optional.
        /// </summary>
        Task<Result<WorkingTime>> SaveWorkingTimeAsync(WorkingTime workingTime, bool isNotifyWorkingTimeChanged = true,
            TimeZoneInfo myTaskTimeZone = null);

        Task DeleteWorkingTimeAsync(WorkingTime workingTime, bool isNotifyWorkingTimeChanged = true);
        Task<Result> DeleteExpensesFor(WorkingTime workingTime);

        bool ChangeWorkingTimeState(WorkingTime workingTime);

        /// <summary>
        /// The tuple pairs the overall Result with a list of working times, so the caller receives
        /// both the outcome and the resulting entries.
        /// </summary>
        Task<Tuple<Result, List<WorkingTime>>> CopyWorkingTimes(List<WorkingTime> source, CopyWorkingTimeParams copyParams);

        bool CanDeleteWorkingTimes(IMyTask myTask);

        bool CanAddWorkingTime(IMyTask myTask);

        bool CanEditWorkingTime(IMyTask myTask, WorkingTime workingTime);
        
        Task<Result> IsValid(WorkingTime workingTime);

        Task SynchronizeAsync(bool forceSync = false);
        Task<bool> IsOverlapping(WorkingTime workingTime);
        /// <summary>
        /// This overload takes nullable start and end values explicitly, next to the working time
        /// itself.
        /// </summary>
        Task<bool> IsOverlapping(WorkingTime workingTime, DateTimeOffset? start, DateTimeOffset? end);
        Task ReloadExpenses(WorkingTime workingTime);
        Task<bool> GetIsBillableFlagFromOrderItem(string orderItemId, bool isService);
    }
}
