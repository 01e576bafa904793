/*
 * Declares the stock list filter over IActualStockInfo items: search text, the chosen warehouses
 * and a flag for assistant material.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IActualStockListFilter : IEntityFilter<IActualStockInfo>
    {
        string SearchedText { get; set; }
        ICollection<WareHouseInfo> Warehouses { get; set; }
        bool CanShowAssistantMaterial { get; set; }
    }
}
