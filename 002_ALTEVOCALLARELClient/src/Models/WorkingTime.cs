/*
 * Models one working-time record for a task as a bindable entity. It holds stored values (start
 * and end, kind of work, pause, planned values, travel distance, expenses and attachments) and
 * read-only values derived from them, such as Status, TimeWorked and visibility flags. Each setter
 * of a stored value raises change notices for every derived property that reads it, so views bound
 * to derived values refresh when their inputs change. Equality and hashing use the same chosen set
 * of fields and leave out billing, expense, display and timezone values. Two FluentResults error
 * types at the end carry localized messages for working-time validation failures.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Attachments;
using WELDAVIK.DataModel.Enums.Confirmation;
using FluentResults;
using Prism.DryIoc;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ALTEVO.CALLAREL.Client.Models
{
    public class WorkingTime : BaseEntity, IEquatable<WorkingTime>
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Only an alias of Start, so its change notice comes from the Start setter.
        /// </summary>
        public DateTimeOffset? DateOfWork => Start;

        private DateTimeOffset? _start;
        public DateTimeOffset? Start
        {
            get { return _start; }
            set
            {
                // Prism runs this callback only when the value actually changes. It lists each
                // derived property that reads Start, including DateOfWork, IsStartTimeVisible and
                // UtcOffset.
                SetProperty(ref _start, value, () =>
                {
                    RaisePropertyChanged(nameof(Status));
                    RaisePropertyChanged(nameof(TimeWorked));
                    RaisePropertyChanged(nameof(IsTimeWorkedVisible));
                    RaisePropertyChanged(nameof(IsTimeWorkedDelimiterVisible));
                    RaisePropertyChanged(nameof(HasDistanceTraveled));
                    RaisePropertyChanged(nameof(IsStartTimeVisible));
                    RaisePropertyChanged(nameof(DateOfWork));
                    RaisePropertyChanged(nameof(UtcOffset));
                });
            }
        }

        private DateTimeOffset? _end;
        public DateTimeOffset? End
        {
            get { return _end; }
            set
            {
                // End feeds fewer derived values than Start does: DateOfWork and
                // IsStartTimeVisible read only Start, so they are not raised here.
                SetProperty(ref _end, value, () =>
                {
                    RaisePropertyChanged(nameof(Status));
                    RaisePropertyChanged(nameof(TimeWorked));
                    RaisePropertyChanged(nameof(IsTimeWorkedVisible));
                    RaisePropertyChanged(nameof(IsTimeWorkedDelimiterVisible));
                    RaisePropertyChanged(nameof(HasDistanceTraveled));
                    RaisePropertyChanged(nameof(UtcOffset));
                });
            }
        }
        private IndmKindOfWork _kindOfWork;
        public IndmKindOfWork KindOfWork
        {
            get { return _kindOfWork; }
            set
            {
                // Unlike the callback form used for Start, these two travel notices are raised on
                // every set, even when SetProperty finds the value unchanged.
                SetProperty(ref _kindOfWork, value);
                RaisePropertyChanged(nameof(IsTraveling));
                RaisePropertyChanged(nameof(HasDistanceTraveled));
            }
        }

        private bool _isDriver;
        public bool IsDriver
        {
            get { return _isDriver; }
            set { SetProperty(ref _isDriver, value); }
        }

        private IndmConfirmationObjectType _objectType;
        public IndmConfirmationObjectType ObjectType
        {
            get { return _objectType; }
            set { SetProperty(ref _objectType, value); }
        }

        /// <summary>
        /// Start decides first. With both Start and End present the record is Finished, with only
        /// Start it is Started, and without Start it is Scheduled, even when End is set.
        /// </summary>
        public WorkingTimeStatus Status
        {
            get
            {
                if (!Start.IsNullOrEmpty())
                {
                    if (!End.IsNullOrEmpty())
                    {
                        return WorkingTimeStatus.Finished;
                    }
                    else
                    {
                        return WorkingTimeStatus.Started;
                    }
                }
                else
                {
                    return WorkingTimeStatus.Scheduled;
                }
            }
        }

        private string _resourceAllocationId;
        public string ResourceAllocationId
        {
            get { return _resourceAllocationId; }
            set { SetProperty(ref _resourceAllocationId, value); }
        }


        private string _note;
        public string Note
        {
            get { return _note; }
            set { SetProperty(ref _note, value); }
        }

        private bool _isBillable;
        public bool IsBillable
        {
            get { return _isBillable; }
            set { SetProperty(ref _isBillable, value); }
        }

        /// <summary>
        /// Inverse view of IsBillable for binding. Setting it writes IsBillable, and in either case
        /// only IsBillable's change notice is raised.
        /// </summary>
        public bool IsNotBillable
        {
            get { return !IsBillable; }
            set { IsBillable = !value; }
        }



        private bool _isFixed;
        public bool IsFixed
        {
            get { return _isFixed; }
            set { SetProperty(ref _isFixed, value); }
        }

        private decimal? _pauseTime;
        public decimal? PauseTime
        {
            get { return _pauseTime; }
            set
            {
                // TimeWorked reads PauseTime as minutes, so both TimeWorked and the pause
                // visibility flag are refreshed here.
                SetProperty(ref _pauseTime, value, () =>
                {
                    RaisePropertyChanged(nameof(TimeWorked));
                    RaisePropertyChanged(nameof(IsPauseTimeVisible));
                });
            }
        }

        /// <summary>
        /// ScheduledTime stands in for the worked span while Start is empty; see _GetWorkingTime.
        /// </summary>
        private TimeSpan? _scheduledTime;
        public TimeSpan? ScheduledTime
        {
            get { return _scheduledTime; }
            set { SetProperty(ref _scheduledTime, value); }
        }

        private TimeSpan? _plannedTime;
        public TimeSpan? PlannedTime
        {
            get { return _plannedTime; }
            set { SetProperty(ref _plannedTime, value); }
        }

        private decimal? _distanceTravelled;
        public decimal? DistanceTraveled
        {
            get { return _distanceTravelled; }
            set
            {
                // HasDistanceTraveled needs both a distance and a travel kind, so it is re-raised
                // here as well as from KindOfWork.
                SetProperty(ref _distanceTravelled, value);
                RaisePropertyChanged(nameof(IsTraveling));
                RaisePropertyChanged(nameof(HasDistanceTraveled));
            }
        }

        /// <summary>
        /// Starts as an empty list. Adding items to it raises nothing, and HasExpenses reads
        /// TotalExpenseAmount rather than this list.
        /// </summary>
        private List<Expense> _expenses = new List<Expense>();
        public List<Expense> Expenses
        {
            get { return _expenses; }
            set { SetProperty(ref _expenses, value); }
        }

        private string _indmExternalWorkStepReferenceId;

        public string IndmExternalWorkStepReferenceId
        {
            get { return _indmExternalWorkStepReferenceId; }
            set { SetProperty(ref _indmExternalWorkStepReferenceId, value); }
        }

        private decimal? _totalExpenseAmount;
        public decimal? TotalExpenseAmount
        {
            get { return _totalExpenseAmount; }
            set
            {
                // HasExpenses depends only on whether a total is set, so a total of zero still
                // counts as having expenses.
                SetProperty(ref _totalExpenseAmount, value, () =>
                {
                    RaisePropertyChanged(nameof(HasExpenses));
                });
            }
        }

        private DateTimeOffset? _startInTimezone;

        public DateTimeOffset? StartInTimezone
        {
            get { return _startInTimezone; }
            set
            {
                // The timezone values feed only the timezone delimiter flag; TimeWorked and Status
                // use Start and End alone.
                SetProperty(ref _startInTimezone, value);
                RaisePropertyChanged(nameof(StartInTimezone));
                RaisePropertyChanged(nameof(IsTimeWorkedDelimiterInTimezoneVisible));
            }
        }

        private DateTimeOffset? _endInTimezone;

        public DateTimeOffset? EndInTimezone
        {
            get { return _endInTimezone; }
            set
            {
                SetProperty(ref _endInTimezone, value);
                RaisePropertyChanged(nameof(EndInTimezone));
                RaisePropertyChanged(nameof(IsTimeWorkedDelimiterInTimezoneVisible));
            }
        }

        /// <summary>
        /// DisplayStart and DisplayEnd are stored apart from Start and End and raise no notices for
        /// derived values.
        /// </summary>
        private DateTimeOffset? _displayStart;
        public DateTimeOffset? DisplayStart
        {
            get { return _displayStart; }
            set { SetProperty(ref _displayStart, value); }
        }

        private DateTimeOffset? _displayEnd;
        public DateTimeOffset? DisplayEnd
        {
            get { return _displayEnd; }
            set { SetProperty(ref _displayEnd, value); }
        }

        /// <summary>
        /// Computed values carry IgnoreDataMember so data-contract serialization skips them; they
        /// are rebuilt from stored fields on each read.
        /// </summary>
        [IgnoreDataMember]
        public TimeSpan? TimeWorked
        {
            get
            {
                // Subtracts PauseTime, taken as minutes, from the span. For example, Start 08:00,
                // End 12:30 and PauseTime 30 give 4 hours. Nothing clamps the result, so a pause
                // longer than the span yields a negative TimeSpan.
                var workingTime = this._GetWorkingTime(Start, End);
                if (workingTime.HasValue && PauseTime.HasValue)
                {
                    return workingTime - TimeSpan.FromMinutes(decimal.ToDouble(PauseTime.Value));
                }

                return workingTime;
            }
        }

        [IgnoreDataMember]
        public bool IsStartTimeVisible => Start.HasValue;

        [IgnoreDataMember]
        public bool IsTimeWorkedVisible => TimeWorked.HasValue;


        /// <summary>
        /// True only when both Start and End are present as judged by IsNullOrEmpty, the same
        /// condition that makes Status Finished.
        /// </summary>
        [IgnoreDataMember]
        public bool IsTimeWorkedDelimiterVisible
        {
            get
            {
                return !Start.IsNullOrEmpty() && !End.IsNullOrEmpty();
            }
        }


        [IgnoreDataMember]
        public bool IsTimeWorkedDelimiterInTimezoneVisible
        {
            get
            {
                return !StartInTimezone.IsNullOrEmpty() && !EndInTimezone.IsNullOrEmpty();
            }
        }

        /// <summary>
        /// A null or zero pause hides the pause; any other value, including a negative one, counts
        /// as visible.
        /// </summary>
        [IgnoreDataMember]
        public bool IsPauseTimeVisible
        {
            get
            {
                if (PauseTime.HasValue)
                {
                    return PauseTime.Value != decimal.Zero;
                }

                return false;
            }
        }

        /// <summary>
        /// Only Arrival and Departure count as travel.
        /// </summary>
        [IgnoreDataMember]
        public bool IsTraveling
        {
            get
            {
                return this.KindOfWork == IndmKindOfWork.Arrival || this.KindOfWork == IndmKindOfWork.Departure;
            }
        }

        [IgnoreDataMember]
        public bool HasDistanceTraveled
        {
            get
            {
                return this.DistanceTraveled.HasValue && this.IsTraveling;
            }
        }

        [IgnoreDataMember]
        public bool HasExpenses
        {
            get
            {
                return this.TotalExpenseAmount.HasValue;
            }
        }

        /// <summary>
        /// Offset of Start, or null when Start is null; End's offset is not considered.
        /// </summary>
        [IgnoreDataMember]
        public TimeSpan? UtcOffset
        {
            get
            {
                return Start?.Offset;
            }
        }

        /// <summary>
        /// Falls back to ScheduledTime when start is empty. With a start but no end, the span runs
        /// to DateTimeOffset.Now, so TimeWorked grows with the clock while no change notice fires,
        /// and a view must re-read it to see the new value.
        /// </summary>
        private TimeSpan? _GetWorkingTime(DateTimeOffset? start, DateTimeOffset? end)
        {
            if (start.IsNullOrEmpty())
            {
                return this.ScheduledTime;
            }
            else
            {
                if (end.IsNullOrEmpty())
                {
                    return DateTimeOffset.Now - start.Value;
                }
                else
                {
                    return end.Value - start.Value;
                }
            }
        }

        /// <summary>
        /// Compares identity, times, kind, object type, status, allocation, note, and the nullable
        /// pause, scheduled time and distance; billing flags, expenses, attachments, display values
        /// and timezone values are ignored. Start and End use DateTimeOffset equality, which
        /// compares instants, so the same moment in two offsets counts as equal.
        /// </summary>
        public bool Equals(WorkingTime other)
        {
            if (other is null)
                return false;

            if (this.Id != other.Id)
                return false;

            if (this.Name != other.Name)
                return false;

            if (Start != other.Start)
                return false;

            if (End != other.End)
                return false;

            if (this.KindOfWork != other.KindOfWork)
                return false;

            if (this.ObjectType != other.ObjectType)
                return false;

            if (this.Status != other.Status)
                return false;

            if (this.ResourceAllocationId != other.ResourceAllocationId)
                return false;

            if (this.Note != other.Note)
                return false;


            if (!this.PauseTime.Equals(other.PauseTime))
                return false;

            if (!this.ScheduledTime.Equals(other.ScheduledTime))
                return false;

            if (!this.DistanceTraveled.Equals(other.DistanceTraveled))
                return false;

            return true;
        }

        /// <summary>
        /// Has no initializer, so it is null until set.
        /// </summary>
        private List<IAttachment> _attachments;
        public List<IAttachment> Attachments
        {
            get { return _attachments; }
            set { SetProperty(ref _attachments, value); }
        }

        /// <summary>
        /// Any object that is not a WorkingTime, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            WorkingTime p = obj as WorkingTime;
            if (p == null)
                return false;

            return this.Equals(p);
        }

        /// <summary>
        /// Folds in the same members that Equals compares, skipping null ones: it starts at 17 and
        /// multiplies by 7 before each addition, and in the default unchecked context the
        /// arithmetic wraps on overflow. Because these members are settable, a record changed while
        /// used as a dictionary key or set element will not be found again.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            if (Id != null)
            {
                hash = hash * 7 + Id.GetHashCode();
            }

            if (Name != null)
            {
                hash = hash * 7 + Name.GetHashCode();
            }

            if (Start != null)
            {
                hash = hash * 7 + Start.GetHashCode();
            }

            if (End != null)
            {
                hash = hash * 7 + End.GetHashCode();
            }

            hash = hash * 7 + KindOfWork.GetHashCode();

            hash = hash * 7 + ObjectType.GetHashCode();

            hash = hash * 7 + Status.GetHashCode();

            if (ResourceAllocationId != null)
            {
                hash = hash * 7 + ResourceAllocationId.GetHashCode();
            }

            if (Note != null)
            {
                hash = hash * 7 + Note.GetHashCode();
            }

            if (PauseTime != null)
            {
                hash = hash * 7 + PauseTime.GetHashCode();
            }

            if (ScheduledTime != null)
            {
                hash = hash * 7 + ScheduledTime.GetHashCode();
            }

            if (DistanceTraveled != null)
            {
                hash = hash * 7 + DistanceTraveled.GetHashCode();
            }

            return hash;
        }
    }

    /// <summary>
    /// Validation error whose message is looked up from ILocalizer by its resource key.
    /// </summary>
    public class WorkingTimeTravelZeroExpensesError : Error
    {
        /// <summary>
        /// The parameterless form resolves ILocalizer from the running application's container, so
        /// the current application must be a PrismApplication with ILocalizer registered; code
        /// outside the app can pass a localizer directly.
        /// </summary>
        public WorkingTimeTravelZeroExpensesError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {
        }
        public WorkingTimeTravelZeroExpensesError(ILocalizer localizer) : base(localizer.GetText("Dlg_WokringTimeForTravelZeroExpenses"))
        {
        }
    }

    /// <summary>
    /// Same construction pattern as above, for overlapping working-time records.
    /// </summary>
    public class WorkingTimeOverlappingsError : Error
    {
        public WorkingTimeOverlappingsError() : this(((PrismApplication)PrismApplication.Current).Container.Resolve<ILocalizer>())
        {
        }
        public WorkingTimeOverlappingsError(ILocalizer localizer) : base(localizer.GetText("Dlg_CannotEnterOverlappingTimeRecord"))
        {
        }
    }
}
