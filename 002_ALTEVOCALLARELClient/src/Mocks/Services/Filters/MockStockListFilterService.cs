/*
 * Binds the in-memory filter store to stock list filters keyed by the stock info type, and reads
 * one from JSON into the concrete StockListFilter model with Newtonsoft.Json.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Mocks.Services.Filters;

public class MockStockListFilterService : MockFilterService<IStockListFilter, IStockInfo>, IStockListFilterService
{
    public MockStockListFilterService(ILocalizer localizer) : base(localizer) { }

    protected override IStockListFilter DeserializeFilter(string filter)
    {
        return JsonConvert.DeserializeObject<StockListFilter>(filter);
    }
}
