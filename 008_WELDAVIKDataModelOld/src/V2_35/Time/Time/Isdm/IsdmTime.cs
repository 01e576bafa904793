/*
 * Concrete time record that extends IndmTime with an employee resource and a pause reason, each
 * held as an object and as a string id. The Employee attribute names IsdmEmployee through nameof.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_35.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_35.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_35.Time.Time.Isdm
{
    [Employee(nameof(IsdmEmployee))]
    [CreateUpdate]
    [Schema("Time")]
    public class IsdmTime : IndmTime
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmPauseReasonId { get; set; }
    }
}
