/*
 * Plugs assistant task filters into the generic MockFilterService base, typed on
 * IAssistantTaskFilter and IMyTask, and supplies only the step that deserializes a JSON filter
 * string with Newtonsoft.Json into the concrete AssistantTaskFilter.
 */
using Newtonsoft.Json;
using ALTEVO.CALLAREL.Client.Services.Filters;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters
{
    public class MockAssistantTaskFilterService : MockFilterService<IAssistantTaskFilter, IMyTask>, IAssistantTaskFilterService
    {
        public MockAssistantTaskFilterService(ILocalizer localizer) : base(localizer)
        {

        }

        protected override IAssistantTaskFilter DeserializeFilter(string filter)
        {
            return JsonConvert.DeserializeObject<AssistantTaskFilter>(filter);
        }
    }
}
