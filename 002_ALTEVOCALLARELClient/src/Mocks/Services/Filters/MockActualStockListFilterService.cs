/*
 * Plugs actual-stock list filters into the generic MockFilterService base, typed on
 * IActualStockListFilter and IActualStockInfo, and supplies only one step: turning a stored JSON
 * filter string back into a filter object by deserializing it with Newtonsoft.Json as the concrete
 * ActualStockListFilter.
 */
using System.Linq.Expressions;
using ALTEVO.CALLAREL.Client.Models.Filters;
using ALTEVO.CALLAREL.Client.Services.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using Newtonsoft.Json;


namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters
{
    public class MockActualStockListFilterService : MockFilterService<IActualStockListFilter, IActualStockInfo>, IActualStockListFilterService
    {
        public MockActualStockListFilterService(ILocalizer localizer) : base(localizer)
        {

        }

        protected override IActualStockListFilter DeserializeFilter(string filter)
        {
            return JsonConvert.DeserializeObject<ActualStockListFilter>(filter);
        }
    }
}
