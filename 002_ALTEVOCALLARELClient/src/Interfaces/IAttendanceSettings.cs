/*
 * Holds one attendance setting: whether a working day may start paused.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.Interfaces
{
    public interface IAttendanceSettings
    {
        bool CanStartWorkingDayWithPause { get; set; }
    }
}
