/*
 * Filter criteria for WorkingTime records: search text, WorkingTimeStatus values, kinds of work,
 * and StartDate and EndDate bounds that are each nullable.
 */
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IWorkingTimeFilter : IEntityFilter<WorkingTime>
    {
        string SearchedText { get; set; }
        ICollection<WorkingTimeStatus> Statuses { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
        ICollection<IndmKindOfWork> KindOfWorks { get; set; }
    }
}
