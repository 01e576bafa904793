/*
 * Holds optional task criteria and turns them into one in-memory test for IMyTask items. A
 * criterion that is null or empty is skipped. The rest are built as expression trees, joined by
 * AND between criteria and by OR among a collection's values, then compiled. Reset returns the
 * filter to its idle state, except that the assistant-role flag becomes false instead of null.
 */
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
    public class MyTaskFilter : FilterBaseModel<IMyTask>, IMyTaskFilter
    {
        #region IMyTaskFilter
        private string _searchedText;
        public string SearchedText
        {
            get => _searchedText;
            set => SetProperty(ref _searchedText, value);
        }

        /// <summary>
        /// Signed day count for the Start window: positive looks ahead from today, zero means today
        /// only, negative looks back, and fractions are allowed.
        /// </summary>
        private double? _followingDays;
        public double? FollowingDays
        {
            get => _followingDays;
            set => SetProperty(ref _followingDays, value);
        }

        private ICollection<IndmPriority> _priorities;
        public ICollection<IndmPriority> Priorities
        {
            get => _priorities;
            set => SetProperty(ref _priorities, value);
        }

        private ICollection<string> _operationTypes;
        public ICollection<string> OperationTypes
        {
            get => _operationTypes;
            set => SetProperty(ref _operationTypes, value);
        }

        private ICollection<IndmConfirmationStatus> _statuses;
        public ICollection<IndmConfirmationStatus> Statuses
        {
            get => _statuses;
            set => SetProperty(ref _statuses, value);
        }

        private bool? _isRead;
        public bool? IsRead
        {
            get => _isRead;
            set => SetProperty(ref _isRead, value);
        }

        private bool? _isFixed;
        public bool? IsFixed
        {
            get => _isFixed;
            set => SetProperty(ref _isFixed, value);
        }

        private bool? _isService;
        public bool? IsService
        {
            get => _isService;
            set => SetProperty(ref _isService, value);
        }

        private bool? _isUnplanned;
        public bool? IsUnplanned
        {
            get => _isUnplanned;
            set => SetProperty(ref _isUnplanned, value);
        }

		/// <summary>
		/// True keeps assistant tasks, false keeps manager tasks, and null applies no role test.
		/// </summary>
		private bool? _isAssistantRole;
		public bool? IsAssistantRole
		{
			get => _isAssistantRole;
			set => SetProperty(ref _isAssistantRole, value);
		}
		/// <summary>
		/// Collections are emptied in place, so references held to them stay valid. IsAssistantRole
		/// becomes false, so a reset filter still restricts tasks to the manager role.
		/// </summary>
		public override void Reset()
        {
            IsUnplanned = null;
            IsService = null;
            IsFixed = null;
            IsRead = null;
            Statuses?.Clear();
            OperationTypes?.Clear();
            Priorities?.Clear();
            FollowingDays = null;
            SearchedText = null;
			IsAssistantRole = false;
        }

        public override Predicate<IMyTask> GetFilterPredicate()
        {
            // Starting from an always-true expression lets each active criterion be ANDed on
            // without special-casing the first.
            var predicate = ExpressionExtensions.True<IMyTask>();

            if (IsUnplanned != null)
            {
                // Copying into a local makes the expression capture the value now, so later
                // property changes do not alter a predicate already built.
                var isUnplanned = IsUnplanned.Value;
                predicate = predicate.And(t => t.IsUnplannedTask == isUnplanned);
            }

            if (IsService != null)
            {
                var isService = IsService.Value;
                predicate = predicate.And(t => t.IsService == isService);
            }

            if (IsRead != null)
            {
                var isRead = IsRead.Value;
                predicate = predicate.And(t => t.IsRead == isRead);
            }

            if (IsFixed != null)
            {
                var isFixed = IsFixed.Value;
                predicate = predicate.And(t => t.IsFixed == isFixed);
            }

			if (IsAssistantRole != null)
			{
				// Both sides are cast to int, so the task's numeric role is compared with the
				// enum's underlying value.
				if (IsAssistantRole.Value == true)
				{
					predicate = predicate.And(t => (int)t.UserTaskRole == (int)UserTaskRole.Assistant);
				}
				else
				{
					predicate = predicate.And(t => (int)t.UserTaskRole == (int)UserTaskRole.Manager);
				}
			}

			if (!SearchedText.IsNullOrEmpty())
            {
                // The search text is lowered once here and each field is lowered in the test, so
                // matching ignores case. A task matches if any of the five fields contains the
                // text.
                var text = SearchedText.ToLower();

                Expression<Func<IMyTask, bool>> textPredicate =
                    t => t.Name.ToLowerSafe().Contains(text) ||
                        t.Reference.ToLowerSafe().Contains(text) ||
                        t.Company.ToLowerSafe().Contains(text) ||
                        t.InternalNote.ToLowerSafe().Contains(text) ||
                        t.AddressPostCodeAndCity.ToLowerSafe().Contains(text);

                predicate = predicate.And(textPredicate);
            }

            if (!Statuses.IsNullOrEmpty())
            {
                // OR chains start from always-false so only listed values match. The empty check
                // above keeps an empty list from rejecting every task.
                var statusPredicate = ExpressionExtensions.False<IMyTask>();

                foreach (var s in Statuses)
                {
                    // Each foreach iteration has its own variable, so every OR branch keeps its
                    // own status.
                    statusPredicate = statusPredicate.Or(t => t.Status == s);
                }

                predicate = predicate.And(statusPredicate);
            }

            if (!Priorities.IsNullOrEmpty())
            {
                var priorityPredicate = ExpressionExtensions.False<IMyTask>();

                foreach (var p in Priorities)
                {
                    priorityPredicate = priorityPredicate.Or(t => t.Priority == p);
                }

                predicate = predicate.And(priorityPredicate);
            }

            if (!OperationTypes.IsNullOrEmpty())
            {
                var opTypePredicate = ExpressionExtensions.False<IMyTask>();

                foreach (var o in OperationTypes)
                {
                    // Matching uses the OperationType entity's Id, not the OperationTypeId
                    // property.
                    opTypePredicate = opTypePredicate.Or(t => t.OperationType.Id == o);
                }

                predicate = predicate.And(opTypePredicate);
            }

            if (FollowingDays != null)
            {
                DateTimeOffset startDate = default(DateTimeOffset);
                DateTimeOffset endDate = default(DateTimeOffset);

                // Example: with 3, the window runs from StartOfDay of now to EndOfDay of three
                // days later. With 1.5, the end is EndOfDay of the moment a day and a half after
                // the start.
                if (FollowingDays.Value > 0)
                {
                    try
                    {
                        startDate = DateTimeOffsetExtensions.StartOfDay(DateTimeOffset.Now);
                        endDate = DateTimeOffsetExtensions.EndOfDay(startDate.AddDays(FollowingDays.Value));
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // AddDays throws when the result leaves the DateTimeOffset range.
                        // startDate is already set, so the window stays open to the latest
                        // possible date.
                        endDate = DateTimeOffset.MaxValue;
                    }
                }
                else if (FollowingDays.Value == 0)
                {
                    startDate = DateTimeOffsetExtensions.StartOfDay(DateTimeOffset.Now);
                    endDate = DateTimeOffsetExtensions.EndOfDay(startDate);
                }
                else
                {
                    try
                    {
                        endDate = DateTimeOffsetExtensions.EndOfDay(DateTimeOffset.Now);
                        // Example: with -7, the window runs from StartOfDay of seven days before
                        // today's end to today's EndOfDay, with both bounds inclusive.
                        startDate = DateTimeOffsetExtensions.StartOfDay(endDate.AddDays(FollowingDays.Value));
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // If going back overflows, the start falls back to the start of today and
                        // the end stays at today's end.
                        startDate = DateTimeOffsetExtensions.StartOfDay(DateTimeOffset.Now);
                    }
                }

                predicate = predicate.And(t => t.Start >= startDate && t.Start <= endDate);
            }

            // The tree is compiled on each call and its Invoke is returned as a Predicate, which
            // fixes the criteria as they stood at that moment.
            return predicate.Compile().Invoke;
        }
        #endregion IMyTaskFilter
    }
}
