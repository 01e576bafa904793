/*
 * Filter criteria for IVacation records: search text, request states, duration types and vacation
 * type ids, plus StartDate and EndDate, each of which is nullable on its own.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using WELDAVIK.DataModel.Enums.VacationRequest;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IVacationFilter : IEntityFilter<IVacation>
    {
        string SearchedText { get; set; }
        ICollection<IndmVacationRequestState> Statuses { get; set; }
        ICollection<IndmDurationType> DurationTypes { get; set; }
        ICollection<string> VacationTypesIds { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
    }
}
