/*
 * Current stock of one material, with its unit and a quantity, broken down into
 * IActualStockWarehouseInfo entries that each list their batches in turn.
 */
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    public interface IActualStockInfo : IBaseEntity
    {
        string MaterialId { get; set; }
        string MaterialName { get; set; }
        string MaterialNumber { get; set; }

        string QuantityUnitId { get; set; }
        string QuantityUnit { get; set; }

        decimal StockQuantity { get; set; }

        IList<IActualStockWarehouseInfo> Warehouses { get; set; }
    }
}
