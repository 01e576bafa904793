/*
 * Five confirmation states with Description keys. Values are implicit: Created 0, Started 1,
 * Finished 2, Rejected 3 and Impediment 4. Created, at 0, is the default.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_34.Enums.Confirmation
{
    public enum IndmConfirmationStatus
    {
        [Description("IndmConfirmationStatus_Created")]
        Created,
        [Description("IndmConfirmationStatus_Started")]
        Started,
        [Description("IndmConfirmationStatus_Finished")]
        Finished,
        [Description("IndmConfirmationStatus_Rejected")]
        Rejected,
        [Description("IndmConfirmationStatus_Impediment")]
        Impediment
    }
}
