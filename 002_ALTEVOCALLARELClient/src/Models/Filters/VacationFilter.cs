/*
 * Builds a Predicate over vacation entries from search text, state, duration type, vacation type
 * ids and a start-date range. Each criterion that is set adds one clause, And-ed onto a True seed.
 * The set-valued criteria are Or-chains, so an entry must match at least one value in every
 * non-empty set. The date bounds are read from the properties when the compiled predicate runs,
 * while the other criteria are captured when it is built. Reset empties the collections in place
 * and nulls the text and dates.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using WELDAVIK.DataModel.Enums.VacationRequest;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    public class VacationFilter : FilterBaseModel<IVacation>, IVacationFilter
    {
        private string _searchedText;
        public string SearchedText
        {
            get => _searchedText;
            set => SetProperty(ref _searchedText, value);
        }

        private ICollection<IndmVacationRequestState> _statuses;
        public ICollection<IndmVacationRequestState> Statuses
        {
            get => _statuses;
            set => SetProperty(ref _statuses, value);
        }

        private ICollection<IndmDurationType> _durationTypes;
        public ICollection<IndmDurationType> DurationTypes
        {
            get => _durationTypes;
            set => SetProperty(ref _durationTypes, value);
        }

        private ICollection<string> _vacationTypesIds;
        public ICollection<string> VacationTypesIds
        {
            get => _vacationTypesIds;
            set => SetProperty(ref _vacationTypesIds, value);
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set => SetProperty(ref _startDate, value);
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        public override Predicate<IVacation> GetFilterPredicate()
        {
            Expression<Func<IVacation, bool>> modelPredicate = ExpressionExtensions.True<IVacation>();

            if (!SearchedText.IsNullOrEmpty())
            {
                var text = SearchedText.ToLower();
                // The lowered search text must appear in either Reason or Address, compared
                // case-insensitively.
                Expression<Func<IVacation, bool>> namePredicate = t => t.Reason.ToLowerSafe().Contains(text) || t.Address.ToLowerSafe().Contains(text);
                modelPredicate = modelPredicate.And(namePredicate);
            }

            if (!Statuses.IsNullOrEmpty())
            {
                Expression<Func<IVacation, bool>> statusPredicate = ExpressionExtensions.False<IVacation>();
                foreach (var status in Statuses)
                {
                    // State values are compared as integers, so the filter enum and the model's
                    // State only need to share numeric values.
                    statusPredicate = statusPredicate.Or(t => (Int32)t.State == (Int32)status);
                }
                modelPredicate = modelPredicate.And(statusPredicate);
            }

            if (!DurationTypes.IsNullOrEmpty())
            {
                Expression<Func<IVacation, bool>> durationPredicate = ExpressionExtensions.False<IVacation>();
                foreach (var duration in DurationTypes)
                {
                    // Duration types follow the same Or-over-False pattern, so an entry passes on
                    // any selected duration type.
                    durationPredicate = durationPredicate.Or(t => (Int32)t.DurationType == (Int32)duration);
                }
                modelPredicate = modelPredicate.And(durationPredicate);
            }
            if (!VacationTypesIds.IsNullOrEmpty())
            {
                Expression<Func<IVacation, bool>> vacationTypePredicate = ExpressionExtensions.False<IVacation>();
                foreach (var vacationTypeId in VacationTypesIds)
                {
                    // Type ids are compared with ordinary string equality, so case must match
                    // exactly.
                    vacationTypePredicate = vacationTypePredicate.Or(t => t.VacationType.Id == vacationTypeId);
                }
                modelPredicate = modelPredicate.And(vacationTypePredicate);
            }

            // Only the entry's Start is tested, and only its date part, so time of day is ignored
            // and both bounds are inclusive. Example: StartDate alone keeps entries starting that
            // day or later; EndDate alone keeps that day or earlier; both keep entries starting
            // within the range.
            if (StartDate.HasValue)
            {
                if (EndDate.HasValue)
                {
                    // StartDate and EndDate are read through the properties inside the lambda, so
                    // their values at evaluation time apply, not those at build time.
                    modelPredicate = modelPredicate.And(t => t.Start.Date >= StartDate.Value.Date && t.Start.Date <= EndDate.Value.Date);
                }
                else
                {
                    modelPredicate = modelPredicate.And(t => t.Start.Date >= StartDate.Value.Date);
                }
            }
            else if(EndDate.HasValue)
            {
                modelPredicate = modelPredicate.And(t => t.Start.Date <= EndDate.Value.Date);
            }

            // The expression is compiled on each call, so the returned predicate should be reused
            // across items.
            return new Predicate<IVacation>(modelPredicate.Compile());
        }

        public override void Reset()
        {
            // Collections are cleared in place so the same instances stay assigned; a null
            // collection stays null.
            Statuses?.Clear();
            DurationTypes?.Clear();
            VacationTypesIds?.Clear();
            SearchedText = null;
            StartDate = null;
            EndDate = null;
        }
    }
}
