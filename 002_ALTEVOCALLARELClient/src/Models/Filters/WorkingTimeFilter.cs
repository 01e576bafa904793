/*
 * Filter for WorkingTime entries that turns its criteria into one compiled Predicate.
 * GetFilterPredicate starts from an always-true expression and adds one And term for each active
 * criterion: text search over Name and Note, allowed Statuses, allowed KindOfWorks, and a date
 * range on Start. Criteria left empty or null add nothing. The search text and the listed statuses
 * and kinds are fixed into the predicate when it is built, while the date bounds are read from the
 * filter each time the predicate runs. Reset empties all criteria and clears the two collections
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    public class WorkingTimeFilter : FilterBaseModel<WorkingTime>, IWorkingTimeFilter
    {
        #region Private Fields

        private string _searchedText;
        private ICollection<WorkingTimeStatus> _statuses;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private ICollection<WELDAVIK.DataModel.Enums.Confirmation.IndmKindOfWork> _kindOfWorks;

        #endregion Private Fields

        #region Public Properties
        public string SearchedText
        {
            get => _searchedText;
            set
            {
                SetProperty(ref _searchedText, value);
            }
        }

        public ICollection<WorkingTimeStatus> Statuses
        {
            get => _statuses;
            set
            {
                SetProperty(ref _statuses, value);
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                SetProperty(ref _startDate, value);
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                SetProperty(ref _endDate, value);
            }
        }

        public ICollection<WELDAVIK.DataModel.Enums.Confirmation.IndmKindOfWork> KindOfWorks
        {
            get => _kindOfWorks;
            set
            {
                SetProperty(ref _kindOfWorks, value);
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override Predicate<WorkingTime> GetFilterPredicate()
        {
            System.Linq.Expressions.Expression<Func<WorkingTime, bool>> expression = ExpressionExtensions.True<WorkingTime>();

            // The test is IsNullOrEmpty, not a whitespace check, so a search of a single space
            // still filters, keeping entries whose Name or Note contains a space.
            if (!SearchedText.IsNullOrEmpty())
            {
                // Lowered once here and captured as a local, so later edits to SearchedText do not
                // change a predicate that is already built.
                var lowerCaseSearchedText = SearchedText.ToLower();

                System.Linq.Expressions.Expression<Func<WorkingTime, bool>> e1 =
                    t =>
                        t.Name.ToLowerSafe().Contains(lowerCaseSearchedText)
                        || t.Note.ToLowerSafe().Contains(lowerCaseSearchedText);

                expression = ExpressionExtensions.And<WorkingTime>(expression, e1);
            }

            // Statuses and KindOfWorks must be set before this call, since Any is called on them
            // directly; an empty collection means no restriction.
            if (Statuses.Any())
            {
                // The Or chain starts from false, so an entry matches only if its Status equals
                // one of the listed values; two listed statuses, for example, give false OR s1 OR
                // s2.
                System.Linq.Expressions.Expression<Func<WorkingTime, bool>> e2 = ExpressionExtensions.False<WorkingTime>();

                foreach (var op in Statuses)
                {
                    e2 = ExpressionExtensions.Or<WorkingTime>(
                        e2,
                        t => t.Status == op);
                }

                expression = ExpressionExtensions.And<WorkingTime>(expression, e2);
            }

            if(KindOfWorks.Any())
            {
                System.Linq.Expressions.Expression<Func<WorkingTime, bool>> e4 = ExpressionExtensions.False<WorkingTime>();

                foreach (var op in KindOfWorks)
                {
                    e4 = ExpressionExtensions.Or<WorkingTime>(
                        e4,
                        t => t.KindOfWork == op);
                }

                expression = ExpressionExtensions.And<WorkingTime>(expression, e4);
            }

            // Both bounds are inclusive and compare only the calendar day of Start, so the time of
            // day is ignored; once either bound is set, entries without a Start never pass.
            if (StartDate.HasValue)
            {
                if (EndDate.HasValue)
                {
                    expression = ExpressionExtensions.And<WorkingTime>(
                        expression,
                        t =>
                            t.Start.HasValue
                            && t.Start.Value.Date >= StartDate.Value.Date
                            && t.Start.Value.Date <= EndDate.Value.Date);
                }
                else
                {
                    expression = ExpressionExtensions.And<WorkingTime>(
                        expression,
                        t => t.Start.HasValue && t.Start.Value.Date >= StartDate.Value.Date);
                }
            }
            else if (EndDate.HasValue)
            {
                expression = ExpressionExtensions.And<WorkingTime>(
                    expression,
                    t => t.Start.HasValue && t.Start.Value.Date <= EndDate.Value.Date);
            }

            var predicate = new Predicate<WorkingTime>(expression.Compile());
            return predicate;
        }

        /// <summary>
        /// The collections are cleared in place, so anyone sharing them sees them emptied; a null
        /// collection stays null.
        /// </summary>
        public override void Reset()
        {
            SearchedText = null;
            StartDate = null;
            EndDate = null;
            Statuses?.Clear();
            KindOfWorks?.Clear();
        }

        #endregion Public Methods
    }
}
