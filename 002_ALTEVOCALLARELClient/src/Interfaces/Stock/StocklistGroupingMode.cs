/*
 * Stock list grouping, either by assembly date or by task; DefaultValue names AssemblyDate, which
 * is also 0.
 */
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    [DefaultValue(typeof(StocklistGroupingMode), "AssemblyDate")]
    public enum StocklistGroupingMode
    {
        [Description("StocklistGroupingMode_AssemblyDate")]
        AssemblyDate,
        [Description("StocklistGroupingMode_MyTask")]
        MyTask
    }
}
