/*
 * Builds one in-memory filter for service requests from the search text, status and recent-days
 * settings held in its properties. GetFilterPredicate adds one clause per criterion that is set,
 * And-ing it onto a True seed, then compiles the expression tree into a Predicate. Criteria that
 * are not set add no clause. The settings are copied into locals while the predicate is built, so
 * a predicate already handed out keeps the criteria it was built with.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    public class ServiceRequestFilter : FilterBaseModel<IServiceRequest>, IServiceRequestFilter
    {
        private string _searchedText;
        public string SearchedText
        {
            get => _searchedText;
            set => SetProperty(ref _searchedText, value);
        }

        private double? _previousDays;
        public double? PreviousDays
        {
            get => _previousDays;
            set => SetProperty(ref _previousDays, value);
        }

        private ICollection<IndmServiceRequestStatus> _statuses;
        public ICollection<IndmServiceRequestStatus> Statuses
        {
            get => _statuses;
            set => SetProperty(ref _statuses, value);
        }

        /// <summary>
        /// Statuses is emptied in place rather than replaced, so the same collection instance stays
        /// assigned; a null collection stays null.
        /// </summary>
        public override void Reset()
        {
            Statuses?.Clear();
            SearchedText = null;
            PreviousDays = null;
        }

        public override Predicate<IServiceRequest> GetFilterPredicate()
        {
            //Expressions don't have && and || operators so we use this method
            Expression<Func<IServiceRequest, bool>> modelPredicate = ExpressionExtensions.True<IServiceRequest>();
            if (!SearchedText.IsNullOrEmpty())
            {
                // The search text is lowered once here and each field is lowered per item, which
                // makes the match case-insensitive; a request passes if any of the four names
                // contains the text.
                var text = SearchedText.ToLower();
                Expression<Func<IServiceRequest, bool>> namePredicate = t => t.Name.ToLowerSafe().Contains(text) || t.CustomerName.ToLowerSafe().Contains(text) || t.SystemName.ToLowerSafe().Contains(text) || t.OrderName.ToLowerSafe().Contains(text);
                modelPredicate = modelPredicate.And(namePredicate);
            }

            if (!Statuses.IsNullOrEmpty())
            {
                // Per-status clauses are Or-ed onto a False seed, so a request passes if its
                // status equals any selected one; each foreach iteration captures its own status
                // variable.
                Expression<Func<IServiceRequest, bool>> statusPredicate = ExpressionExtensions.False<IServiceRequest>();
                foreach (var status in Statuses)
                {
                    // Both sides are compared as integers, so the filter's enum and the model's
                    // Status only need to share numeric values.
                    statusPredicate = statusPredicate.Or(t => (Int32)t.Status == (Int32)status);
                }

                modelPredicate = modelPredicate.And(statusPredicate);
            }

            if (PreviousDays.HasValue)
            {
                DateTimeOffset endDate = default(DateTimeOffset);
                DateTimeOffset startDate = default(DateTimeOffset);

                // Worked case: with PreviousDays 7, endDate is the end of today and startDate is
                // the start of the day seven days earlier. If AddDays leaves the supported range,
                // the catch keeps the endDate already set and widens startDate to MinValue.
                if (PreviousDays.Value > 0)
                {
                    try
                    {
                        endDate = DateTimeOffset.Now.EndOfDay();
                        startDate = endDate.AddDays(-1 * PreviousDays.Value).StartOfDay();
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Operation would use a date out of range (This may be beacuse of too big days chosen), so the start date is set as the minimum available
                        startDate = DateTimeOffset.MinValue;
                    }
                }
                else if (PreviousDays.Value == 0)
                {
                    // Zero days gives a window covering only today, from its start to its end.
                    startDate = DateTimeOffset.Now.StartOfDay();
                    endDate = startDate.EndOfDay();
                }
                else
                {
                    try
                    {
                        endDate = DateTimeOffset.Now.EndOfDay();
                        startDate = endDate.AddDays(-1 * PreviousDays.Value).StartOfDay();
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // If the date arithmetic goes out of range on this branch, startDate falls
                        // back to the start of today and endDate keeps the end of today already
                        // assigned.
                        startDate = DateTimeOffset.Now.StartOfDay();
                    }
                }

                // A request passes when either its creation date or its sent date falls inside the
                // window, bounds included.
                Expression<Func<IServiceRequest, bool>> datepredicate = t => (t.CreatedDate >= startDate && t.CreatedDate <= endDate) || (t.SentDate >= startDate && t.SentDate <= endDate);
                modelPredicate = modelPredicate.And(datepredicate);
            }
            // Compilation runs on every call, so the returned predicate is the thing to reuse
            // across items.
            return new Predicate<IServiceRequest>(modelPredicate.Compile());
        }
    }
}
