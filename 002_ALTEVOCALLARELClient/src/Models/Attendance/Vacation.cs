/*
 * Bindable vacation request holding dates, reason, address, employee, type, duration with its
 * unit, and an approval state. The state drives four computed permissions, and its setter
 * re-raises all four whenever it changes. Equality compares values over Id and every stored field,
 * with the vacation type compared through its own Equals. GetHashCode folds in the same fields, so
 * equal requests hash alike.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using WELDAVIK.DataModel.Enums.VacationRequest;
using System;

namespace ALTEVO.CALLAREL.Client.Models.Attendance
{
    public class Vacation : BaseEntity, IVacation
    {
        private DateTimeOffset _start;
        private DateTimeOffset _end;
        public string _reason;
        public string _address;
        public string _employeeId;
        public IVacationType _vacationType;
        private double _duration;
        private IndmDurationType _durationType;
        private IndmVacationRequestState _state;

        public DateTimeOffset Start
        {
            get { return _start; }
            set { SetProperty(ref _start, value); }
        }

        public DateTimeOffset End
        {
            get { return _end; }
            set { SetProperty(ref _end, value); }
        }

        public string Reason
        {
            get { return _reason; }
            set { SetProperty(ref _reason, value); }
        }

        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        public string EmployeeId
        {
            get { return _employeeId; }
            set { SetProperty(ref _employeeId, value); }
        }

        public IVacationType VacationType
        {
            get { return _vacationType; }
            set { SetProperty(ref _vacationType, value); }
        }

        public double Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value); }
        }

        public IndmDurationType DurationType
        {
            get { return _durationType; }
            set { SetProperty(ref _durationType, value); }
        }

        public IndmVacationRequestState State
        {
            get { return _state; }
            // The permissions are computed from State. Without these raises, bound controls would
            // keep the enabled values of the previous state.
            set { SetProperty(ref _state, value, () =>
            {
                RaisePropertyChanged(nameof(CanSendToApprove));
                RaisePropertyChanged(nameof(CanEdit));
                RaisePropertyChanged(nameof(CanDelete));
                RaisePropertyChanged(nameof(CanCancel));
            }); }
        }

        /// <summary>
        /// Created allows send, edit and delete, and Sent or Approved allows cancel. In any other
        /// state all four are false.
        /// </summary>
        public bool CanSendToApprove => State == IndmVacationRequestState.Created;
        public bool CanEdit => State == IndmVacationRequestState.Created;
        public bool CanDelete => State == IndmVacationRequestState.Created;
        public bool CanCancel => State == IndmVacationRequestState.Sent
                                 || State == IndmVacationRequestState.Approved;

        /// <summary>
        /// Start.Date and End.Date drop the time of day but still print with a midnight time in the
        /// current culture's default format.
        /// </summary>
        public override string ToString()
        {
            return $"{Id} {Start.Date} - {End.Date}";
        }

        public bool Equals(IVacation other)
        {
            if (other == null)
                return false;

            if (Id != other.Id)
                return false;
            if (Start != other.Start)
                return false;
            if (End != other.End)
                return false;
            if (Reason != other.Reason)
                return false;
            if (Address != other.Address)
                return false;
            if (EmployeeId != other.EmployeeId)
                return false;
            // Passes when both types are null and fails when only this side is null. When this
            // side is set, its Equals decides; for a VacationType that returns false on a null
            // other and otherwise compares Id only.
            if (VacationType == null && other.VacationType != null || VacationType != null && (!VacationType.Equals(other.VacationType)))
                return false;
            // Exact double comparison, so 1.5 equals 1.5, but a duration computed as 0.1 + 0.2
            // differs from 0.3.
            if (Duration != other.Duration)
                return false;
            if (DurationType != other.DurationType)
                return false;
            if (State != other.State)
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            return (obj is IVacation other && Equals(other));
        }

        /// <summary>
        /// Starts at 17, then for each field sets hash to hash * 7 plus the field's hash, skipping
        /// null strings and a null type. Start, End, Duration, DurationType and State are always
        /// folded in. With Id null and Start hashing to 3, the first fold gives 17 * 7 + 3 = 122.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            if (Id != null)
                hash = hash * 7 + Id.GetHashCode();
            hash = hash * 7 + Start.GetHashCode();
            hash = hash * 7 + End.GetHashCode();
            if (Reason != null)
                hash = hash * 7 + Reason.GetHashCode();
            if (Address != null)
                hash = hash * 7 + Address.GetHashCode();
            if (EmployeeId != null)
                hash = hash * 7 + EmployeeId.GetHashCode();
            if (VacationType != null)
                hash = hash * 7 + VacationType.GetHashCode();
            hash = hash * 7 + Duration.GetHashCode();
            hash = hash * 7 + DurationType.GetHashCode();
            hash = hash * 7 + State.GetHashCode();

            return hash;
        }

    }
}
