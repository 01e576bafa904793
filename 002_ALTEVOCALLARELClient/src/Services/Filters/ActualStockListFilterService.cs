/*
 * Specializes the generic FilterService for actual stock entries, supplying only the step that
 * turns a JSON string into a concrete ActualStockListFilter, which is returned through the
 * IActualStockListFilter interface.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Resources;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;
using Prism.Events;

namespace ALTEVO.CALLAREL.Client.Services.Filters;

public class ActualStockListFilterService 
	: FilterService<IActualStockListFilter, IActualStockInfo>, IActualStockListFilterService
{
	public ActualStockListFilterService(IAppDataContext dataContext, ILocalizer localizer) 
		: base(dataContext, localizer)
	{
	}

	protected override IActualStockListFilter DeserializeFilter(string filter)
	{
		// Deserializes into the concrete class because Json.NET cannot create an instance of an
		// interface type.
		return JsonConvert.DeserializeObject<ActualStockListFilter>(filter);
	}
}
