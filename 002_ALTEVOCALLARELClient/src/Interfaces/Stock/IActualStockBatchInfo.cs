/*
 * One batch within a warehouse's stock: its number, its unit as id and text, its quantity, and its
 * serial numbers as one string.
 */
namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    public interface IActualStockBatchInfo
    {
        string Number { get; set; }

        string QuantityUnitId { get; set; }
        string QuantityUnit { get; set; }

        decimal StockQuantity { get; set; }

        string SerialNumbersString { get; set; }
    }
}
