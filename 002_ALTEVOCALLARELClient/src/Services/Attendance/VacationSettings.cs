/*
 * Holds the base vacation unit that VacationService uses to compute durations.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;

namespace ALTEVO.CALLAREL.Client.Services.Attendance
{
	public class VacationSettings : IVacationSettings
	{
		public VacationMinimalDurationUnit BaseVacationUnit { get; set; }
	}
}
