/*
 * An in-memory time-tracking service that keeps check-in, check-out and pause entries in a private
 * list, plus five pause reasons created when it is constructed. The action methods check
 * CurrentState, append a new IsdmTime for the logged-in employee, and then move the state. The
 * read methods filter that list by employee, and optionally by day. They recompute CurrentState
 * from the newest entry, convert each entry to a TimeTrack with its pause reason and a duration,
 * and return the tracks newest first. The employee id is resolved from a login event or from the
 * environment's user id, then cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using WELDAVIK.DataModel.Enums.Time;
using WELDAVIK.DataModel.Time;
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Attendance
{
    public class MockTimeTrackingService : ITimeTrackingService
    {
        /// <summary>
        /// Starts as Unknown. It is set by each successful action, by GetCurrentState when given a
        /// track, and by every read through _SetState, so reading another day can replace the state
        /// left by the latest action.
        /// </summary>
        public TimeTrackingState CurrentState { get; private set; }

        /// <summary>
        /// Cached employee id, not the login; while it is null or empty, _GetLoggedUserId repeats
        /// the lookup on every call.
        /// </summary>
        private string _loggedUserId;
        private readonly Lazy<IEmployeeService> _employeeService;
        private readonly Lazy<ILocalEnvironmentService> _environmentService;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Ids are fresh Guids per instance, so a stored IsdmPauseReasonId only matches reasons
        /// from this same instance.
        /// </summary>
        private List<PauseReason> _pauseReasons =
            new List<PauseReason>();
        /// <summary>
        /// Acts as the whole store: entries are appended by _CreateIsdmTime and never removed.
        /// </summary>
        private List<IsdmTime> _times =
            new List<IsdmTime>();


        public MockTimeTrackingService(Lazy<IEmployeeService> employeeService,
            IEventAggregator eventAggregator,
            Lazy<ILocalEnvironmentService> environmentService)
        {
            CurrentState = TimeTrackingState.Unknown;
            _employeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));

            // The async lambda is handed to Subscribe as a plain callback, so publishing the event
            // does not wait for the employee lookup to finish.
            _eventAggregator.GetEvent<UserLoggedInEvent>().Subscribe(async (u) => await HandleUserLoggedInAsync(u));

            _pauseReasons.Add(new PauseReason() { Id = Guid.NewGuid().ToString(), Name = "Lunch" });
            _pauseReasons.Add(new PauseReason() { Id = Guid.NewGuid().ToString(), Name = "Doctor" });
            _pauseReasons.Add(new PauseReason() { Id = Guid.NewGuid().ToString(), Name = "Some break" });
            _pauseReasons.Add(new PauseReason() { Id = Guid.NewGuid().ToString(), Name = "Too tired" });
            _pauseReasons.Add(new PauseReason() { Id = Guid.NewGuid().ToString(), Name = "Waiting for..." });
        }

        /// <summary>
        /// Check-in is allowed from Unknown, CheckedOut and Paused; check-out and pause share one
        /// rule, so pausing again while Paused is allowed.
        /// </summary>
        public bool CanCheckIn => CurrentState != TimeTrackingState.CheckedIn;
        public bool CanCheckOut => CurrentState == TimeTrackingState.CheckedIn || CurrentState == TimeTrackingState.Paused;
        public bool CanPause => CurrentState == TimeTrackingState.CheckedIn || CurrentState == TimeTrackingState.Paused;

        public async Task<TimeTrack> CheckInAsync()
        {
            // A refused action returns null and adds no entry.
            if (!CanCheckIn)
            {
                return null;
            }

            // The entry is stored before the state changes, so a failure in creating it leaves
            // CurrentState as it was.
            var track = await _CreateTimeTrack(IndmTimeType.CheckIn);
            CurrentState = TimeTrackingState.CheckedIn;
            return track;
        }

        public async Task<TimeTrack> CheckOutAsync()
        {
            if (!CanCheckOut)
            {
                return null;
            }

            var track = await _CreateTimeTrack(IndmTimeType.CheckOut);
            CurrentState = TimeTrackingState.CheckedOut;
            return track;
        }

        public async Task<TimeTrack> PauseAsync(PauseReason pauseReason)
        {
            if (!CanPause)
            {
                return null;
            }

            // pauseReason must not be null; only its Id is stored on the entry, while the object
            // itself is attached to the returned track.
            var isdmTime = await _CreateIsdmTime(IndmTimeType.PauseIndication, pauseReason.Id);
            var track = _ConvertToTimeTrack(isdmTime);
            track.PauseReason = pauseReason;

            CurrentState = TimeTrackingState.Paused;
            return track;
        }

        /// <summary>
        /// A null track leaves CurrentState unchanged and returns it; otherwise the state follows
        /// the track's type, and any other type throws.
        /// </summary>
        public TimeTrackingState GetCurrentState(TimeTrack lastTrack)
        {
            if (lastTrack != null)
            {
                switch (lastTrack.TimeType)
                {
                    case IndmTimeType.CheckIn:
                        CurrentState = TimeTrackingState.CheckedIn;
                        break;
                    case IndmTimeType.CheckOut:
                        CurrentState = TimeTrackingState.CheckedOut;
                        break;
                    case IndmTimeType.PauseIndication:
                        CurrentState = TimeTrackingState.Paused;
                        break;
                    default:
                        throw new UnexpectedEnumValueException<IndmTimeType>(lastTrack.TimeType);
                }
            }

            return CurrentState;
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by a caller affect later reads.
        /// </summary>
        public async Task<List<PauseReason>> GetPauseReasonsAsync()
        {
            return _pauseReasons;
        }

        private async Task<List<TimeTrack>> _GetTracks(ICollection<IsdmTime> data, List<PauseReason> pauseReasons = null)
        {
            // State is derived from all entries passed in before any conversion; an empty
            // collection gives Unknown.
            _SetState(data);

            // A null or empty caller list falls back to the service's own reasons.
            if (pauseReasons.IsNullOrEmpty())
            {
                pauseReasons = await GetPauseReasonsAsync();
            }

            var result = new List<TimeTrack>();
            foreach (var isdm in data)
            {
                var track = _ConvertToTimeTrack(isdm);
                if (track != null)
                {
                    if (!track.PauseReasonId.IsNullOrEmpty())
                    {
                        // If no reason has this id, PauseReason stays unset but PauseReasonId is
                        // kept.
                        var pauseReason = pauseReasons.FirstOrDefault(x => x.Id == track.PauseReasonId);
                        if (pauseReason != null)
                        {
                            track.PauseReason = pauseReason;
                        }
                    }
                    result.Add(track);
                }
            }

            // Durations use the list order, which is insertion order and so chronological, before
            // the descending sort. For example, check-in 08:00, pause 12:00 and check-in 12:30
            // give 4h and 30min, and the last track gets no Duration.
            if (result.Count > 1)
            {
                for (int i = 0; i < result.Count - 1; i++)
                {
                    result[i].Duration = result[i + 1].TrackedDateTime - result[i].TrackedDateTime;
                }
            }

            return result.OrderByDescending(t => t.TrackedDateTime).ToList();
        }

        public async Task<List<TimeTrack>> GetTimeTrackingsAsync(DateTimeOffset trackDay, List<PauseReason> pauseReasons = null)
        {
            var loggedUserId = await _GetLoggedUserId();
            // Without a resolved employee, the result is empty and CurrentState is left untouched.
            if (loggedUserId.IsNullOrEmpty())
            {
                return new List<TimeTrack>();
            }

            // DateTimeOffset.Date takes each value's calendar date in its own offset.
            var data = _times
                .Where(t => t.IsdmEmployeeId == loggedUserId && t.IndmDateTime.Date == trackDay.Date)
                .ToList();

            return await _GetTracks(data, pauseReasons);
        }

        public async Task<List<TimeTrack>> GetTimeTrackingsAsync(List<PauseReason> pauseReasons = null)
        {
            var loggedUserId = await _GetLoggedUserId();
            if (loggedUserId.IsNullOrEmpty())
            {
                return new List<TimeTrack>();
            }

            // Same as the per-day overload, but over every entry of the employee.
            var data = _times
                .Where(t => t.IsdmEmployeeId == loggedUserId)
                .ToList();

            return await _GetTracks(data, pauseReasons);
        }

        /// <summary>
        /// force is ignored; every stored entry is marked Sent, while TimeTrack objects returned
        /// earlier keep their copied SyncStatus.
        /// </summary>
        public async Task SyncData(bool force = false)
        {
            //set all entries as sync'ed
            foreach (var track in _times)
            {
                track.IndmTimeSyncStatus = IndmTimeSyncStatus.Sent;
            }
        }

        public async Task HandleUserLoggedInAsync(UserInfo userInfo)
        {
            // A null user or empty id keeps the cached id; a lookup that finds no employee clears
            // it to null.
            if (userInfo != null && !userInfo.Id.IsNullOrEmpty())
            {
                _loggedUserId = (await _employeeService.Value.GetEmployeeByLogin(userInfo.Id))?.Id;
            }
        }

        private async Task<TimeTrack> _CreateTimeTrack(IndmTimeType timeType)
        {
            var isdm = await _CreateIsdmTime(timeType);
            return _ConvertToTimeTrack(isdm);
        }

        /// <summary>
        /// New entries are Offline; if no employee is resolved, IsdmEmployeeId is null and the
        /// entry never matches a later read filter.
        /// </summary>
        private async Task<IsdmTime> _CreateIsdmTime(IndmTimeType timeType, string pauseReasonId = null)
        {
            var isdmTime = new IsdmTime()
            {
                IndmDateTime = DateTimeOffset.Now,
                IndmDevice = _environmentService.Value.CurrentEnvironment?.DeviceAppId,
                IndmTimeSyncStatus = IndmTimeSyncStatus.Offline,
                IndmTimeType = timeType,
                IsdmEmployeeId = await _GetLoggedUserId(),
                IsdmPauseReasonId = pauseReasonId
            };
            isdmTime.Id = Guid.NewGuid().ToString();
            // The local id mirrors the generated Id.
            isdmTime.GedmLocalId = isdmTime.Id;

            //add new record to "database"
            _times.Add(isdmTime);

            return isdmTime;
        }

        /// <summary>
        /// Copies values into a new TimeTrack, so later changes to the stored entry are not seen by
        /// tracks already returned.
        /// </summary>
        private TimeTrack _ConvertToTimeTrack(IsdmTime isdm)
        {
            return new TimeTrack()
            {
                TrackedDateTime = isdm.IndmDateTime,
                Device = isdm.IndmDevice,
                SyncStatus = isdm.IndmTimeSyncStatus,
                TimeType = isdm.IndmTimeType,
                EmployeeId = isdm.IsdmEmployeeId,
                PauseReasonId = isdm.IsdmPauseReasonId
            };
        }

        /// <summary>
        /// The environment user id is used as the login only while nothing is cached; a failed
        /// lookup stays null, so the next call tries again.
        /// </summary>
        private async Task<string> _GetLoggedUserId()
        {
            if (_loggedUserId.IsNullOrEmpty())
            {
                var userLogin = _environmentService.Value.CurrentEnvironment?.UserId;
                if (!userLogin.IsNullOrEmpty())
                {
                    _loggedUserId = (await _employeeService.Value.GetEmployeeByLogin(userLogin))?.Id;
                }
                else
                {
                    _loggedUserId = null;
                }
            }

            return _loggedUserId;
        }

        private void _SetState(ICollection<IsdmTime> data)
        {
            if (data == null)
            {
                CurrentState = TimeTrackingState.Unknown;
                return;
            }

            // Picks the newest entry by timestamp; an empty collection yields null and therefore
            // Unknown.
            var latestTrack = data.OrderByDescending(t => t.IndmDateTime).FirstOrDefault();
            CurrentState = _GetCurrentState(latestTrack);
        }

        /// <summary>
        /// Same mapping as GetCurrentState, but it returns the state instead of assigning it.
        /// </summary>
        private TimeTrackingState _GetCurrentState(IsdmTime isdmTime)
        {
            if (isdmTime != null)
            {
                switch (isdmTime.IndmTimeType)
                {
                    case IndmTimeType.CheckIn:
                        return TimeTrackingState.CheckedIn;
                    case IndmTimeType.CheckOut:
                        return TimeTrackingState.CheckedOut;
                    case IndmTimeType.PauseIndication:
                        return TimeTrackingState.Paused;
                    default:
                        throw new UnexpectedEnumValueException<IndmTimeType>(isdmTime.IndmTimeType);
                }
            }

            return TimeTrackingState.Unknown;
        }

    }
}
