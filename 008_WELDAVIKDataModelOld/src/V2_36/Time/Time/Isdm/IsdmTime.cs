/*
 * Concrete time entry that adds employee and pause-reason navigation properties beside their
 * string id columns. The Employee attribute refers to IsdmEmployee through nameof, so renaming
 * that property also changes the attribute's argument.
 */
namespace WELDAVIK.DataModel.Old.V2_36.Time.Time.Isdm
{
    using WELDAVIK.DataModel.Domain.Attributes;
    using WELDAVIK.DataModel.Old.V2_36.Configuration.Configuration.Isdm;
    using WELDAVIK.DataModel.Old.V2_36.Time.Time.Indm;

    [Schema(ModuleEnum.Time)]
    [CreateUpdate]
    [Employee(nameof(IsdmEmployee))]
    public class IsdmTime : IndmTime
    {
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationEmployeeResource IsdmEmployee { get; set; }
        [DoNotRemove]
        [DoNotInsert]
        public IsdmConfigurationTimePauseReason IsdmPauseReason { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmEmployeeId { get; set; }
        [CompareIgnore]
        [ExportIgnore(true)]
        public string IsdmPauseReasonId { get; set; }
    }
}
