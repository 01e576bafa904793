/*
 * Binds the in-memory filter store to working time filters keyed by the WorkingTime model, and
 * reads one from JSON into the concrete WorkingTimeFilter model with Newtonsoft.Json.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Models;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters;

public class MockWorkingTimeFilterService : MockFilterService<IWorkingTimeFilter, WorkingTime>, IWorkingTimeFilterService
{
    public MockWorkingTimeFilterService(ILocalizer localizer) : base(localizer) { }

    protected override IWorkingTimeFilter DeserializeFilter(string filter)
    {
        return JsonConvert.DeserializeObject<WorkingTimeFilter>(filter);
    }
}
