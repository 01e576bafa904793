/*
 * Vacation request states with fixed numbers 0 to 5. Each Description holds a resource member name
 * from nameof, so it changes when that member is renamed.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.VacationRequest
{
    public enum IndmVacationRequestState
    {
        /// <summary>
        /// Created is 0 and therefore the default of an unassigned field.
        /// </summary>
        [Description(nameof(Resources.Strings.IndmVacationRequestState_Created))]
        Created = 0,

        [Description(nameof(Resources.Strings.IndmVacationRequestState_Sent))]
        Sent = 1,

        [Description(nameof(Resources.Strings.IndmVacationRequestState_Approved))]
        Approved = 2,

        [Description(nameof(Resources.Strings.IndmVacationRequestState_Rejected))]
        Rejected = 3,

        /// <summary>
        /// CancelRequested and Canceled are separate values, 4 and 5.
        /// </summary>
        [Description(nameof(Resources.Strings.IndmVacationRequestState_CancelRequested))]
        CancelRequested = 4,

        [Description(nameof(Resources.Strings.IndmVacationRequestState_Canceled))]
        Canceled = 5,
    }
}
