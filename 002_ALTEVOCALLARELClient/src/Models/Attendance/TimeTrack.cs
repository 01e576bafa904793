/*
 * Bindable record of one tracked time entry: when it happened, its type, sync status, device,
 * employee, optional pause reason and duration. The PauseReason and Duration setters also raise
 * notifications for the computed PauseReasonName and IsDurationVisible.
 */
using WELDAVIK.DataModel.Enums.Time;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Attendance
{
    public class TimeTrack : BaseEntity
    {
        private DateTimeOffset _trackedDateTime;
        private IndmTimeSyncStatus _syncStatus;
        private IndmTimeType _timeType;
        public string _device;
        private string _employeeId;
        public string _pauseReasonId;
        private PauseReason _pauseReason;
        private TimeSpan _duration;

        public DateTimeOffset TrackedDateTime
        {
            get { return _trackedDateTime; }
            set { SetProperty(ref _trackedDateTime, value); }
        }

        public IndmTimeSyncStatus SyncStatus
        {
            get { return _syncStatus; }
            set { SetProperty(ref _syncStatus, value); }
        }

        public IndmTimeType TimeType
        {
            get { return _timeType; }
            set { SetProperty(ref _timeType, value); }
        }

        public string Device
        {
            get { return _device; }
            set { SetProperty(ref _device, value); }
        }

        public string EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        public string PauseReasonId
        {
            get { return _pauseReasonId; }
            set { SetProperty(ref _pauseReasonId, value); }
        }

        public PauseReason PauseReason
        {
            get { return _pauseReason; }
            // PauseReasonName has no setter of its own, so it is raised here. It reads null when
            // PauseReason is null.
            set { SetProperty(ref _pauseReason, value, () => RaisePropertyChanged(nameof(PauseReasonName))); }
        }

        public string PauseReasonName => PauseReason?.Name;

        public TimeSpan Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value, () => RaisePropertyChanged(nameof(IsDurationVisible))); }
        }

        /// <summary>
        /// False only for CheckOut entries and true for every other time type. This value is
        /// re-announced when Duration changes.
        /// </summary>
        public bool IsDurationVisible => TimeType != IndmTimeType.CheckOut;
    }
}
