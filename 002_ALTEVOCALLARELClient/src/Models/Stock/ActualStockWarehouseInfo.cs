/*
 * Plain data for one warehouse's share of a material's stock: its detail, unit, quantity and the
 * batches held there.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Stock
{
    public class ActualStockWarehouseInfo : IActualStockWarehouseInfo
    {
        public string Name { get; set; }

        public string Detail { get; set; }

        public string QuantityUnitId { get; set; }

        public string QuantityUnit { get; set; }

        public decimal StockQuantity { get; set; }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public IList<IActualStockBatchInfo> Batches { get; set; } = new List<IActualStockBatchInfo>();
    }
}
