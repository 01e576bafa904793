/*
 * Specializes the generic FilterService for tasks, supplying only the step that turns a JSON
 * string into a concrete AssistantTaskFilter, which is returned through the IAssistantTaskFilter
 * interface.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.MyTasks;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Services.Filters;

public class AssistantTaskFilterService : FilterService<IAssistantTaskFilter, IMyTask>, IAssistantTaskFilterService
{
	public AssistantTaskFilterService(IAppDataContext dataContext, ILocalizer localizer) 
		: base(dataContext, localizer)
	{
	}

	protected override IAssistantTaskFilter DeserializeFilter(string filter)
	{
		// Deserializes into the concrete class because Json.NET cannot create an instance of an
		// interface type.
		return JsonConvert.DeserializeObject<AssistantTaskFilter>(filter);
	}
}
