/*
 * Concrete time entry that links an IndmTime to an employee resource and to a pause reason, each
 * held both as a navigation object and as a string key.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_33.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_33.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_33.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmTime : IndmTime
    {
        #region Property One-to-One
        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotInsert, DoNotRemove]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }
        #endregion

        #region Foreign Keys

        /// <summary>
        /// String key paired with IsdmEmployee above; IsdmPauseReasonId below pairs with
        /// IsdmPauseReason in the same way.
        /// </summary>
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmPauseReasonId { get; set; }

        #endregion
    }
}
