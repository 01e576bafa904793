/*
 * Concrete time entry that adds an employee and a pause reason. Each is held twice: as a linked
 * configuration object and as a separate string id property. Nothing in this class keeps the two
 * in step.
 */
namespace WELDAVIK.DataModel.Old.V2_32.Time.Time.Isdm;

using Configuration.Configuration.Isdm;
using Domain.Attributes;
using Indm;

[Schema("Time")]
[CreateUpdate]
[Employee("IsdmEmployee")]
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
