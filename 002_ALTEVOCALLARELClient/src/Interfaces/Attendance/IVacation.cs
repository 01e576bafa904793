/*
 * Declares a vacation request: its start and end, reason, address, duration and duration unit,
 * request state, employee and vacation type, plus get-only flags that report which actions are
 * allowed.
 */
using System;
using WELDAVIK.DataModel.Enums.VacationRequest;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attendance
{
    public interface IVacation : IBaseEntity
    {
        DateTimeOffset Start { get; set; }
        DateTimeOffset End { get; set; }
        string Reason { get; set; }
        string Address { get; set; }
        double Duration { get; set; }
        IndmDurationType DurationType { get; set; }
        IndmVacationRequestState State { get; set; }
        string EmployeeId { get; set; }
        IVacationType VacationType { get; set; }
        bool CanSendToApprove { get; }
        bool CanDelete { get; }
        bool CanEdit { get; }
        bool CanCancel { get; }
    }
}
