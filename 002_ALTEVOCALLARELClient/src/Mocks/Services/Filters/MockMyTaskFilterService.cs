/*
 * Binds the in-memory filter store to task filters keyed by the task type, and reads a task filter
 * from JSON into the concrete MyTaskFilter model with Newtonsoft.Json.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters;

public class MockMyTaskFilterService : MockFilterService<IMyTaskFilter, IMyTask>, IMyTaskFilterService
{
    public MockMyTaskFilterService(ILocalizer localizer) : base(localizer) { }

    protected override IMyTaskFilter DeserializeFilter(string filter)
    {
        return JsonConvert.DeserializeObject<MyTaskFilter>(filter);
    }
}
