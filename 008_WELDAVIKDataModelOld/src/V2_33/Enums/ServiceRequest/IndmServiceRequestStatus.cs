/*
 * Three service request states with Description keys, numbered by declaration order: Created 0,
 * Sent 1, Finished 2.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Old.V2_33.Enums.ServiceRequest
{
    public enum IndmServiceRequestStatus
    {
        [Description("IndmServiceRequestStatus_Created")]
        Created,
        [Description("IndmServiceRequestStatus_Sent")]
        Sent,
        [Description("IndmServiceRequestStatus_Finished")]
        Finished
    }
}
