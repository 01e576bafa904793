/*
 * Declares vacation request handling together with a minimal duration unit and a setting that
 * holds it. The service creates, reads, saves and deletes requests and computes durations. It also
 * checks for overlap and whether a request may be saved or sent, sends or cancels requests, and
 * synchronizes. Most of these calls return FluentResults values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Enums.VacationRequest;
using FluentResults;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attendance
{
    public interface IVacationService
    {
        Task<Result<IVacation>> CreateVacationAsync();
        Task<IVacation> GetVacationAsync(string id);
        Task<List<IVacation>> GetVacationsAsync();
        Task<Result<List<IVacationType>>> GetVacationTypesAsync();

        double GetDuration(DateTime startDate, DateTime endDate, IndmDurationType durationType);
        double GetDuration(IVacation vacation);

        Task<Result>CanSendToApprove(IVacation vacation);
        Task<Result> CanSave(IVacation vacation);

        Task<bool> IsOverlapping(string vacationId, IndmDurationType durationType, DateTime start, DateTime end);
        Task<bool> IsOverlapping(IVacation vacation);

        Task<Result> DeleteVacationAsync(IVacation vacation);
        Task<Result> UpsertVacationAsync(IVacation vacation);

        Task<Result> SendVacationCancelRequestAsync(IVacation vacation);
        Task<Result> SendVacationRequestAsync(IVacation vacation);

        Task<Result> Synchronize(bool forceSync = false);
    }

    /// <summary>
    /// The members have no explicit values, so HalfDay is 0, Day is 1 and Hour is 2. HalfDay is
    /// therefore the default, and reordering the members changes the underlying numbers.
    /// </summary>
    public enum VacationMinimalDurationUnit
    {
        HalfDay,
        Day,
        Hour
    }

    public interface IVacationSettings
    {
        VacationMinimalDurationUnit BaseVacationUnit { get; set; }
    }
}
