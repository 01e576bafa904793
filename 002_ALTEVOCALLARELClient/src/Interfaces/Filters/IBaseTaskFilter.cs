/*
 * Declares the shared task filter criteria over IMyTask: search text, a day count, priorities,
 * operation types and statuses.
 */
using System.Collections.Generic;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IBaseTaskFilter : IEntityFilter<IMyTask>
    {
        string SearchedText { get; set; }
        double? FollowingDays { get; set; }
        ICollection<IndmPriority> Priorities { get; set; }
        ICollection<string> OperationTypes { get; set; }
        ICollection<IndmConfirmationStatus> Statuses { get; set; }
        /// <summary>
        /// These bool? criteria each have a third state, null, besides true and false.
        /// </summary>
        bool? IsRead { get; set; }
        bool? IsFixed { get; set; }
        bool? IsService { get; set; }
        bool? IsUnplanned { get; set; }
    }
}
