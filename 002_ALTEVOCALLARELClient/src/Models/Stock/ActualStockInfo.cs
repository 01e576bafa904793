/*
 * Plain data for the current stock of one material: its totals plus a list of per-warehouse
 * breakdowns, each holding its own batches. The setters are simple auto-properties and raise no
 * change notification themselves.
 */
using ALTEVO.CALLAREL.Client.Interfaces;
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using System.Collections.Generic;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Models.Stock
{
    public class ActualStockInfo : IActualStockInfo
    {
        public string MaterialId { get; set; }

        public string MaterialName { get; set; }

        public string MaterialNumber { get; set; }

        public string QuantityUnitId { get; set; }

        public string QuantityUnit { get; set; }

        public decimal StockQuantity { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starts as an empty list, so callers can add warehouses without a null check unless it is
        /// later set to null.
        /// </summary>
        public IList<IActualStockWarehouseInfo> Warehouses { get; set; } = new List<IActualStockWarehouseInfo>();

        public string Id { get; set; }

        public bool IsSelected { get; set; }

        public bool IsEditable { get; set; }
    }
}
