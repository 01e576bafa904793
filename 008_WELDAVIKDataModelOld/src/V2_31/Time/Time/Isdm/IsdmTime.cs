/*
 * Concrete time entry that ties an IndmTime to an employee resource and a pause reason from the
 * Configuration model. Each link is held twice, as a navigation object and as a string id, and the
 * id properties are marked to be left out of comparison and export.
 */
using WELDAVIK.DataModel.Domain.Attributes;
using WELDAVIK.DataModel.Old.V2_31.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Old.V2_31.Time.Time.Indm;

namespace WELDAVIK.DataModel.Old.V2_31.Time.Time.Isdm
{
    [Schema("Time")]
    [CreateUpdate]
    [Employee("IsdmEmployee")]
    public class IsdmTime : IndmTime
    {
        #region Navigation Properties
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }

        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }
        #endregion

        #region Relationships
        [CompareIgnore]
        [ExportIgnore]
        public string IsdmEmployeeId { get; set; }

        [CompareIgnore]
        [ExportIgnore]
        public string IsdmPauseReasonId { get; set; }
        #endregion
    }
}
