/*
 * Stock list settings: grouping mode, number of days shown, and whether only missing material is
 * searched.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Settings;

namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    public interface IStockSettings : IBaseSettings
    {
        StocklistGroupingMode StocklistGroupingMode { get; set; }
        int NumberOfShowedDays { get; set; }
        bool FindOnlyMissingMaterial { get; set; }
    }
}
