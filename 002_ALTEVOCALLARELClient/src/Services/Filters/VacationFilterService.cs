/*
 * Filter service for vacation records. It binds the generic FilterService base to IVacationFilter
 * and IVacation and supplies only the conversion of a filter JSON string into a VacationFilter.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Services.Filters
{
    public class VacationFilterService : FilterService<IVacationFilter, Interfaces.Attendance.IVacation>, IVacationFilterService
    {
        public VacationFilterService(DataAccess.IAppDataContext dataContext, ILocalizer localizer)
            : base( dataContext, localizer)
        {
        }

        protected override IVacationFilter DeserializeFilter(string filter)
        {
            // Json.NET needs a concrete type to create, so the string is read as VacationFilter
            // and returned through the interface.
            return JsonConvert.DeserializeObject<Models.Filters.VacationFilter>(filter);
        }
    }
}
