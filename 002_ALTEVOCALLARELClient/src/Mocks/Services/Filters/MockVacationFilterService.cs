/*
 * Binds the in-memory filter store to vacation filters keyed by the vacation type, and reads one
 * from JSON into the concrete VacationFilter model with Newtonsoft.Json.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Attendance;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters;

public class MockVacationFilterService : MockFilterService<IVacationFilter, IVacation>, IVacationFilterService
{
    public MockVacationFilterService(ILocalizer localizer) : base(localizer) { }

    protected override IVacationFilter DeserializeFilter(string filter)
    {
        return JsonConvert.DeserializeObject<VacationFilter>(filter);
    }
}
