/*
 * Plain, non-notifying data for one material's stock total: identity, name, number, unit and
 * quantity.
 */
namespace ALTEVO.CALLAREL.Client.Models.Stock
{
    public class MaterialStockInfo
    {
        public string Id { get; set; }
        public string MaterialName { get; set; }
        public string MaterialNumber { get; set; }
        public string QuantityUnitId { get; set; }
        public string QuantityUnit { get; set; }
        public decimal StockQuantity { get; set; }
    }
}
