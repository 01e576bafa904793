/*
 * Declares attendance time tracking as a state enum plus a service. The service reports the
 * current state and whether check-in, check-out and pause are allowed. It performs each of those
 * actions and returns a TimeTrack, lists tracks and pause reasons, and syncs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Models.Attendance;

namespace ALTEVO.CALLAREL.Client.Interfaces.Attendance
{
    public enum TimeTrackingState
    {
        /// <summary>
        /// Unknown is 0, so it is the value of default(TimeTrackingState) and of any field that is
        /// never set. Each Description attribute holds a string key.
        /// </summary>
        [System.ComponentModel.Description("TimeTrackState_Unknown")]
        Unknown = 0,
        [System.ComponentModel.Description("TimeTrackState_CheckedIn")]
        CheckedIn = 1,
        [System.ComponentModel.Description("TimeTrackState_CheckedOut")]
        CheckedOut = 2,
        [System.ComponentModel.Description("TimeTrackState_Paused")]
        Paused = 3
    }
    
    public interface ITimeTrackingService
    {
        TimeTrackingState CurrentState { get; } 
        bool CanCheckIn { get; }
        bool CanCheckOut { get; }
        bool CanPause { get; }

        Task<TimeTrack> CheckInAsync();
        Task<TimeTrack> CheckOutAsync();
        Task<TimeTrack> PauseAsync(PauseReason pauseReason);
        Task<List<TimeTrack>> GetTimeTrackingsAsync(List<PauseReason> pauseReasons = null);
        Task<List<TimeTrack>> GetTimeTrackingsAsync(System.DateTimeOffset trackDay, List<PauseReason> pauseReasons = null);
        Task<List<PauseReason>> GetPauseReasonsAsync();
        Task SyncData(bool force = false);
    }
}
