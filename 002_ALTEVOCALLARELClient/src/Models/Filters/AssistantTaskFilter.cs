/*
 * Builds the task predicate from the inherited MyTaskFilter criteria plus an assistant name,
 * adding one expression per criterion that is set and compiling the chain into a delegate. Flags
 * must match exactly, and text criteria are substring matches on lowered values. Statuses,
 * priorities and operation types each form an Or group that is joined to the rest with And.
 * FollowingDays limits Start to a window of whole days, and criteria left null or empty add
 * nothing.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using ALTEVO.CALLAREL.Client.Extensions;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Models.Filters
{
  public class AssistantTaskFilter : MyTaskFilter, IAssistantTaskFilter
  {
    private string _assistantName;
    public string AssistantName
    {
      get => _assistantName;
      set => SetProperty(ref _assistantName, value);
    }

    public override Predicate<IMyTask> GetFilterPredicate()
    {
      var predicate = ExpressionExtensions.True<IMyTask>();

      //Filter by IsService
      if (IsService.HasValue)
      {
        // The value is copied into a local so the expression captures a plain bool rather than
        // reading the nullable property later.
        var isService = IsService.Value;
        predicate = predicate.And(t => t.IsService == isService);
      }

      //Filter by IsRead
      if (IsRead.HasValue)
      {
        var isRead = IsRead.Value;
        predicate = predicate.And(t => t.IsRead == isRead);
      }

      //Filter by IsFixed
      if (IsFixed.HasValue)
      {
        var isFixed = IsFixed.Value;
        predicate = predicate.And(t => t.IsFixed == isFixed);
      }

      //Filter by AssistantName
      if (!AssistantName.IsNullOrEmpty())
      {
        // Matching is case-insensitive on both sides; the name is lowered once, when the predicate is built.
        var assistantName = AssistantName.ToLower();
        // The Employee null check guards the FullName access, so a task with no employee never
        // matches a name.
        Expression<Func<IMyTask, bool>> q = t => t.Employee != null && t.Employee.FullName.ToLowerSafe().Contains(assistantName);
        predicate = predicate.And(q);
      }

      //Filter by Text
      if (!SearchedText.IsNullOrEmpty())
      {
        var text = SearchedText.ToLower();
        // Employee is checked for null here too, while the other fields go through ToLowerSafe.
        Expression<Func<IMyTask, bool>> q = t => t.Name.ToLowerSafe().Contains(text) ||
                                                 t.Reference.ToLowerSafe().Contains(text) || 
                                                 (t.Employee != null && t.Employee.FullName.ToLowerSafe().Contains(text)) ||
                                                 t.Company.ToLowerSafe().Contains(text) ||
                                                 t.AddressPostCodeAndCity.ToLowerSafe().Contains(text);
        predicate = predicate.And(q);
      }

      //Filter by Status
      if (!Statuses.IsNullOrEmpty())
      {
        var statusContainer = ExpressionExtensions.False<IMyTask>();
        foreach (var s in Statuses)
        {
          // Both sides are cast to int, so the underlying numbers are compared; Status and the
          // Statuses elements need only agree on numeric values, not on enum type.
          statusContainer = statusContainer.Or(t => (int)t.Status == (int)s);
        }

        predicate = predicate.And(statusContainer);
      }

      //Filter by Priority
      if (!Priorities.IsNullOrEmpty())
      {
        var priorityContainer = ExpressionExtensions.False<IMyTask>();
        foreach (var p in Priorities)
        {
          priorityContainer = priorityContainer.Or(t => (int)t.Priority == (int)p);
        }

        predicate = predicate.And(priorityContainer);
      }

      //Filter by OperationTypes
      if (!OperationTypes.IsNullOrEmpty())
      {
        var operationTypeContainer = ExpressionExtensions.False<IMyTask>();
        foreach (var o in OperationTypes)
        {
          // Operation types are matched by Id alone.
          operationTypeContainer = operationTypeContainer.Or(t => t.OperationType.Id == o);
        }

        predicate = predicate.And(operationTypeContainer);
      }

      //Filter by FollowingDays
      if (FollowingDays.HasValue)
      {
        DateTimeOffset startDate = default;
        DateTimeOffset endDate = default;
        // A positive N looks ahead: with N = 3 the window runs from the start of today to the end
        // of the day three days later.
        if (FollowingDays.Value > 0)
        {
          try
          {
            startDate = DateTimeOffset.Now.StartOfDay();
            endDate = startDate.AddDays(FollowingDays.Value).EndOfDay();
          }
          catch (ArgumentOutOfRangeException)
          {
            // AddDays throws when the result leaves the DateTimeOffset range; the window then has
            // no upper limit, and startDate stays at the start of today.
            endDate = DateTimeOffset.MaxValue;
          }
        }
        else if (FollowingDays.Value == 0)
        {
          // With zero, only tasks starting today are kept.
          startDate = DateTimeOffset.Now.StartOfDay();
          endDate = startDate.EndOfDay();
        }
        else
        {
          try
          {
            // A negative N looks back: with N = -2 the window runs from the start of the day two
            // days ago to the end of today.
            endDate = DateTimeOffset.Now.EndOfDay();
            startDate = endDate.AddDays(FollowingDays.Value).StartOfDay();
          }
          catch (ArgumentOutOfRangeException)
          {
            // If the look-back leaves the range, startDate becomes the start of today, while
            // endDate stays at the end of today.
            startDate = DateTimeOffset.Now.StartOfDay();
          }
        }

        // Both bounds are inclusive.
        predicate = predicate.And(t => t.Start >= startDate && t.Start <= endDate);
      }

      // The chain is compiled anew on each call, so values captured above are fixed for this
      // delegate.
      return predicate.Compile().Invoke;
    }
  }
}
