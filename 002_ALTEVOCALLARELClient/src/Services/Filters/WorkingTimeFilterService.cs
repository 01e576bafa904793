/*
 * Filter service for WorkingTime records. It binds the generic FilterService base to
 * IWorkingTimeFilter and WorkingTime, and its only addition is turning a filter JSON string into a
 * WorkingTimeFilter.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Models;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Services.Filters
{
    public class WorkingTimeFilterService : FilterService<IWorkingTimeFilter, WorkingTime>, IWorkingTimeFilterService
    {
        public WorkingTimeFilterService(DataAccess.IAppDataContext dataContext, ILocalizer localizer)
            : base( dataContext, localizer)
        {

        }


        protected override IWorkingTimeFilter DeserializeFilter(string filter)
        {
            // Json.NET needs a concrete type to instantiate, so the string is deserialized as
            // WorkingTimeFilter rather than as the interface.
            return JsonConvert.DeserializeObject<WorkingTimeFilter>(filter);
        }
    }
}
