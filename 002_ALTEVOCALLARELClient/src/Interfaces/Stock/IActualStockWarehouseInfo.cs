/*
 * Middle level of the stock tree: one warehouse's quantity and unit for a material, with its
 * batches as IActualStockBatchInfo.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    public interface IActualStockWarehouseInfo
    {
        string Name { get; set; }

        string Detail { get; set; }

        string QuantityUnitId { get; set; }
        string QuantityUnit { get; set; }

        decimal StockQuantity { get; set; }

        IList<IActualStockBatchInfo> Batches { get; set; }
    }
}
