/*
 * Service request statuses numbered 0 to 2, each Description naming a resource string member.
 */
using System.ComponentModel;

namespace WELDAVIK.DataModel.Enums.ServiceRequest
{
    public enum IndmServiceRequestStatus
    {
        /// <summary>
        /// Created is 0, so a new record's default value reads as Created.
        /// </summary>
        [Description(nameof(Resources.Strings.IndmServiceRequestStatus_Created))]
        Created = 0,

        [Description(nameof(Resources.Strings.IndmServiceRequestStatus_Sent))]
        Sent = 1,

        [Description(nameof(Resources.Strings.IndmServiceRequestStatus_Finished))]
        Finished = 2,
    }
}
