/*
 * Plain data for one stock batch in a warehouse: batch number, unit, quantity on hand and serial
 * numbers.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Models.Stock
{
    public class ActualStockBatchInfo:IActualStockBatchInfo
    {
        public string Number { get; set; }

        public string QuantityUnitId { get; set; }

        public string QuantityUnit { get; set; }

        public decimal StockQuantity { get; set; }

        /// <summary>
        /// Nothing keeps SerialNumbersString and SerialNumbers in step, and SerialNumbers stays
        /// null until set.
        /// </summary>
        public string SerialNumbersString { get; set; }

        public List<string> SerialNumbers { get; set; }
    }
}
