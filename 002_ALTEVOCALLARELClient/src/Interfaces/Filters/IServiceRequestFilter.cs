/*
 * Filter criteria for IServiceRequest entities: search text, an optional PreviousDays value typed
 * as double, and a set of IndmServiceRequestStatus values.
 */
using ALTEVO.CALLAREL.Client.Interfaces.ServiceRequest;
using WELDAVIK.DataModel.Enums.ServiceRequest;
using System.Collections;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IServiceRequestFilter : IEntityFilter<IServiceRequest>
    {
        string SearchedText { get; set; }
        double? PreviousDays { get; set; }
        ICollection<IndmServiceRequestStatus> Statuses { get; set; }
    }
}
