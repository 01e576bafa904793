/*
 * Filter service for stock lists. It keys stored filters by the IStockInfo type name and turns
 * their JSON back into StockListFilter objects. All saving, activation and lookup logic comes from
 * the base class.
 */
using ALTEVO.CALLAREL.Client.DataAccess;
using ALTEVO.CALLAREL.Client.Interfaces.Filters;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models.Filters;
using Newtonsoft.Json;

namespace ALTEVO.CALLAREL.Client.Services.Filters
{
    /// <inheritdoc cref="FilterService{T, K}"/>
    public class StockListFilterService : FilterService<IStockListFilter, IStockInfo>, IStockListFilterService
    {
        public StockListFilterService(IAppDataContext dataContext, ILocalizer localizer) : base(dataContext, localizer)
        {
        }

        protected override IStockListFilter DeserializeFilter(string filter)
        {
            // The concrete StockListFilter class is required for deserialization.
            return JsonConvert.DeserializeObject<StockListFilter>(filter);
        }
    }
}
