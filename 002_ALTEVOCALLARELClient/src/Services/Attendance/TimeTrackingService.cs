/*
 * Records the logged-in employee's check-ins, check-outs and pauses as local time records, each
 * paired with a header record, and reads them back as display tracks with computed durations. Each
 * action method checks a state gate, writes an IsdmTime row and then an IsdmTimeHeader row through
 * the data context, and only then updates CurrentState. The read methods rebuild CurrentState from
 * the latest stored record before they convert and order the tracks. The employee id is resolved
 * from the environment's login and cached in _loggedUserId, which the login event handler also
 * overwrites. SyncData pushes pause reasons and both time tables through the data context's sync.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Helpers;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Exceptions;
using ALTEVO.CALLAREL.Client.Logging.Abstractions;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Attendance;
using WELDAVIK.DataModel.Configuration.Configuration.Isdm;
using WELDAVIK.DataModel.Enums.Time;
using WELDAVIK.DataModel.Time;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ALTEVO.CALLAREL.Client.Services.Attendance
{
    public class TimeTrackingService : ITimeTrackingService
    {
        /// <summary>
        /// Cached employee id, not the login name; while it is null or empty, _GetLoggedUserId
        /// tries to resolve it again on each call.
        /// </summary>
        private string _loggedUserId;

        private readonly IAppDataContext _dataContext;
        private readonly IEmployeeService _employeeService;
        private readonly ILocalEnvironmentService _environmentService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAnalyticLogger _logger;
        private readonly IAttendanceSettings _attendanceSettings;

        /// <summary>
        /// While the state is Unknown, CanCheckIn is true and CanCheckOut is false, until a read
        /// method loads the stored state or a check-in is recorded.
        /// </summary>
        public TimeTrackingState CurrentState { get; private set; } = TimeTrackingState.Unknown;

        public TimeTrackingService(
            IAppDataContext dataContext,
            IEmployeeService employeeService,
            IAnalyticLogger logger,
            IEventAggregator eventAggregator,
            ILocalEnvironmentService environmentService,
            IAttendanceSettings attendanceSettings)
        {
            _dataContext = dataContext ?? throw new ArgumentNullException(nameof(dataContext));
            _employeeService = employeeService ?? throw new ArgumentNullException(nameof(employeeService));
            _environmentService = environmentService ?? throw new ArgumentNullException(nameof(environmentService));
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _attendanceSettings = Ensure.NotNull(attendanceSettings);

            // The async lambda is run by Prism as a fire-and-forget delegate, so every exception
            // is caught and logged inside it rather than left to escape unobserved.
            _eventAggregator
                .GetEvent<UserLoggedInEvent>()
                .Subscribe(async (u) =>
                {
                    try
                    {
                        await HandleUserLoggedInAsync(u);
                    }
                    catch (Exception ex)
                    {
                        _logger.Log(AnalyticsName.LogIn, "Login handling failed.", ex, LogPriority.High);
                    }
                });
        }

        /// <summary>
        /// Any state other than CheckedIn allows a check-in, including Paused, CheckedOut and
        /// Unknown.
        /// </summary>
        public bool CanCheckIn => CurrentState != TimeTrackingState.CheckedIn;

        public bool CanCheckOut => CurrentState == TimeTrackingState.CheckedIn || CurrentState == TimeTrackingState.Paused;

        /// <summary>
        /// When the setting allows starting the day with a pause, pausing is allowed from any
        /// state, even CheckedOut or Unknown.
        /// </summary>
        public bool CanPause => _attendanceSettings.CanStartWorkingDayWithPause || CurrentState == TimeTrackingState.CheckedIn || CurrentState == TimeTrackingState.Paused;

        public async Task<TimeTrack> CheckInAsync()
        {
            // A rejected action returns null and writes nothing, whereas a failed write throws
            // from _CreateTimeTrack, so callers must handle both outcomes.
            if (!CanCheckIn)
            {
                return null;
            }

            var result = await _CreateTimeTrack(IndmTimeType.CheckIn);
            // The state changes only after both records were stored; if creation throws,
            // CurrentState keeps its previous value.
            CurrentState = TimeTrackingState.CheckedIn;
            return result;
        }

        public async Task<TimeTrack> CheckOutAsync()
        {
            if (!CanCheckOut)
            {
                return null;
            }

            var result = await _CreateTimeTrack(IndmTimeType.CheckOut);
            CurrentState = TimeTrackingState.CheckedOut;
            return result;
        }

        public async Task<TimeTrack> PauseAsync(PauseReason pauseReason)
        {
            if (!CanPause)
            {
                return null;
            }

            var result = await _CreateTimeTrack(IndmTimeType.PauseIndication, pauseReason);
            CurrentState = TimeTrackingState.Paused;
            return result;
        }

        public async Task<List<PauseReason>> GetPauseReasonsAsync()
        {
            var pauseReasons = new List<PauseReason>();

            // Any failure while loading is swallowed and the reasons gathered so far are returned,
            // possibly an empty list.
            try
            {
                var reasons = await _dataContext.IsdmConfigurationTimePauseReason.GetAllAsync();

                foreach (var reason in reasons)
                {
                    pauseReasons.Add(new PauseReason()
                    {
                        Name = reason.GedmName,
                        Id = reason.Id
                    });
                }
            }
            catch (Exception) { }

            return pauseReasons;
        }

        public async Task<List<TimeTrack>> GetTimeTrackingsAsync(DateTimeOffset trackDay, List<PauseReason> pauseReasons = null)
        {
            var loggedUserId = await _GetLoggedUserId();

            if (loggedUserId.IsNullOrEmpty())
            {
                return new List<TimeTrack>();
            }

            var timeTrackings = await _dataContext.IsdmTime.GetAllAsync(t => t.IsdmEmployeeId == loggedUserId);
            // DateTimeOffset.Date takes the calendar date in each value's own offset, so records
            // are matched by the day on their stored clock time.
            var data = timeTrackings.Where(t => t.IndmDateTime.Date.Equals(trackDay.Date)).Select(x => x).ToList();

            // State comes from all of the employee's records, not just the chosen day, so an open
            // check-in from an earlier day still counts as CheckedIn.
            _SetCurrentTrackingState(timeTrackings);
            return await _GetTracks(data, pauseReasons);
        }

        public async Task<List<TimeTrack>> GetTimeTrackingsAsync(List<PauseReason> pauseReasons = null)
        {
            var loggedUserId = await _GetLoggedUserId();

            if (loggedUserId.IsNullOrEmpty())
            {
                return new List<TimeTrack>();
            }

            var data = await _dataContext.IsdmTime.GetAllAsync(t => t.IsdmEmployeeId == loggedUserId);

            _SetCurrentTrackingState(data);

            return await _GetTracks(data, pauseReasons);
        }

        private async Task<List<TimeTrack>> _GetTracks(ICollection<IsdmTime> data, List<PauseReason> pauseReasons = null)
        {
            // Both a null and an empty list cause the reasons to be loaded from the data context.
            if (pauseReasons.IsNullOrEmpty())
            {
                pauseReasons = await GetPauseReasonsAsync();
            }

            var results = new List<TimeTrack>();

            foreach (var isdm in data.OrderBy(t => t.IndmDateTime))
            {
                // Records whose reason id matches no loaded reason, including non-pause records
                // with a null id, get a null PauseReason.
                var pauseReason = pauseReasons?.FirstOrDefault(x => x.Id == isdm.IsdmPauseReasonId);
                var timeTrack = _ConvertToTimeTrack(isdm, pauseReason);

                if (timeTrack != null)
                {
                    results.Add(timeTrack);
                }
            }

            if (results.Count > 0)
            {
                // Each entry's Duration is the gap to the next entry, and a CheckOut keeps its
                // default because it ends a period; for example, a check-in at 09:00, a pause at
                // 12:00 and a check-in at 12:30 give 3h and 30m to the first two entries.
                for (int i = 0; i < results.Count - 1; i++)
                {
                    if (results[i].TimeType != IndmTimeType.CheckOut)
                    {
                        results[i].Duration = results[i + 1].TrackedDateTime - results[i].TrackedDateTime;
                    }
                }

                // The newest entry always runs until now, even a CheckOut; for example, a last
                // check-in at 14:00 read at 16:15 gets 2h15m.
                var j = results.Count - 1;
                results[j].Duration = DateTimeOffset.Now - results[j].TrackedDateTime;
            }

            // Durations are computed in ascending order, but the list is returned newest first.
            return results.OrderByDescending(t => t.TrackedDateTime).ToList();
        }

        private async Task<TimeTrack> _CreateTimeTrack(IndmTimeType timeType, PauseReason pauseReason = null)
        {
            var isdmTime = await _CreateIsdmTime(timeType, pauseReason);

            if (isdmTime == null)
            {
                // Thrown when either the time row or its header could not be read back after
                // insert.
                throw new Exception($"Create time track failed");
            }

            return _ConvertToTimeTrack(isdmTime, pauseReason);
        }

        private async Task<IsdmTime> _CreateIsdmTime(IndmTimeType timeType, PauseReason pauseReason = null)
        {
            // Non-pause actions pass a null reason, so the stored pause reason id is null.
            var newData = await _CreateIsdmTimeRecord(timeType, pauseReason?.Id);

            if (newData == null)
            {
                return null;
            }

            await Task.Delay(50);

            var timeHeader = await _CreateTimeHeaderRecord(newData);

            if (timeHeader == null)
            {
                // When the header cannot be created, the time row is deleted again so that no time
                // record is left without a header.
                await _dataContext.IsdmTime.DeleteAsync(newData);
                return null;
            }

            return newData;
        }

        private async Task<IsdmTime> _CreateIsdmTimeRecord(IndmTimeType timeType, string pauseReasonId)
        {
            var uniqueId = Guid.NewGuid().ToString();
            // One GUID serves as the Id and as both local and global ids, and the record starts as
            // Offline; if no employee can be resolved, it is stored with a null employee id.
            var isdmTime = new IsdmTime()
            {
                Id = uniqueId,
                IndmDateTime = DateTimeOffset.Now,
                IndmDevice = _environmentService.CurrentEnvironment?.DeviceAppId,
                IndmTimeSyncStatus = IndmTimeSyncStatus.Offline,
                IndmTimeType = timeType,
                IsdmEmployeeId = await _GetLoggedUserId(),
                IsdmPauseReasonId = pauseReasonId,
                GedmLocalId = uniqueId,
                GedmGlobalId = uniqueId
            };

            await _dataContext.IsdmTime.InsertAsync(isdmTime);
            await Task.Delay(50);

            // Reading the row back confirms the insert; a null result makes _CreateIsdmTime report
            // failure.
            return await _dataContext.IsdmTime.GetAsync(isdmTime.Id);
        }

        private async Task<IsdmTimeHeader> _CreateTimeHeaderRecord(IsdmTime isdmTime)
        {
            var uniqueId = Guid.NewGuid().ToString();
            // The header points to its time record through IsdmTimeId and is marked with operation
            // C.
            var timeHdr = new IsdmTimeHeader()
            {
                Id = uniqueId,
                GedmLocalId = uniqueId,
                GedmGlobalId = uniqueId,
                GedmTimestamp = DateTimeOffset.Now,
                IsdmTimeId = isdmTime.Id,
                GedmOperation = WELDAVIK.DataModel.Domain.Data.GedmDataOperationKind.C,
                GedmAssociationType = WELDAVIK.DataModel.Domain.Data.GedmAssociationType.NotSet
            };

            await _dataContext.IsdmTimeHeader.InsertAsync(timeHdr);
            await Task.Delay(50);

            return await _dataContext.IsdmTimeHeader.GetAsync(timeHdr.Id);
        }

        private TimeTrack _ConvertToTimeTrack(IsdmTime isdm, PauseReason pauseReason)
        {
            return new TimeTrack()
            {
                TrackedDateTime = isdm.IndmDateTime,
                Device = isdm.IndmDevice,
                SyncStatus = isdm.IndmTimeSyncStatus,
                TimeType = isdm.IndmTimeType,
                EmployeeId = isdm.IsdmEmployeeId,
                PauseReasonId = isdm.IsdmPauseReasonId,
                PauseReason = pauseReason
            };
        }

        private async Task<string> _GetLoggedUserId()
        {
            // A lookup runs only while the cache is empty; if the login is missing or no employee
            // is found, the cache stays null and the next call retries.
            if (_loggedUserId.IsNullOrEmpty())
            {
                var login = _environmentService.CurrentEnvironment?.UserId;

                if (!login.IsNullOrEmpty())
                {
                    var employee = await _employeeService.GetEmployeeByLogin(login);
                    _loggedUserId = employee?.Id;
                }
                else
                {
                    _loggedUserId = null;
                }
            }

            return _loggedUserId;
        }

        private void _SetCurrentTrackingState(ICollection<IsdmTime> data)
        {
            if (data == null)
            {
                CurrentState = TimeTrackingState.Unknown;
                return;
            }

            // Records stamped later than now are ignored; the latest earlier record decides the
            // state, and an empty collection yields Unknown.
            var latest = data.Where(x => x.IndmDateTime < DateTimeOffset.Now).OrderByDescending(t => t.IndmDateTime).FirstOrDefault();
            CurrentState = _GetCurrentState(latest);
        }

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
                        // An unknown record type throws, and the exception propagates out of both
                        // GetTimeTrackingsAsync overloads.
                        throw new UnexpectedEnumValueException<IndmTimeType>(isdmTime.IndmTimeType);
                }
            }

            return TimeTrackingState.Unknown;
        }

        public async Task HandleUserLoggedInAsync(UserInfo userInfo)
        {
            // A null user or an empty id leaves the cached employee id unchanged.
            if (userInfo != null && !userInfo.Id.IsNullOrEmpty())
            {
                IEmployee employee = null;

                try
                {
                    // Only MissingConfigurationDataException is caught here, in which case the
                    // cache is cleared to null; any other exception reaches the catch in the
                    // subscription.
                    employee = await _employeeService.GetEmployeeByLogin(userInfo.Id);
                }
                catch (MissingConfigurationDataException ex)
                {
                    _logger.Log(AnalyticsName.LogIn, "Login failed.", ex, LogPriority.High);
                }

                _loggedUserId = employee?.Id;
            }
        }

        public async Task SyncData(bool force = false)
        {
            await _dataContext.IsdmConfigurationTimePauseReason.SyncAsync(force);
            // The time and header tables are always force-synced; only the pause reason sync
            // honours the force argument.
            await _dataContext.IsdmTime.SyncAsync(true);
            await _dataContext.IsdmTimeHeader.SyncAsync(true);
        }
    }
}
