/*
 * Six vacation request states, each with a Description key. Implicit values run Created 0, Sent 1,
 * Approved 2, Rejected 3, CancelRequested 4 and Canceled 5, so reordering changes each member's
 * number.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_33.Enums.VacationRequest
{
    public enum IndmVacationRequestState
    {
        [Description("IndmVacationRequestState_Created")]
        Created,
        [Description("IndmVacationRequestState_Sent")]
        Sent,
        [Description("IndmVacationRequestState_Approved")]
        Approved,
        [Description("IndmVacationRequestState_Rejected")]
        Rejected,
        [Description("IndmVacationRequestState_CancelRequested")]
        CancelRequested,
        [Description("IndmVacationRequestState_Canceled")]
        Canceled
    }
}
