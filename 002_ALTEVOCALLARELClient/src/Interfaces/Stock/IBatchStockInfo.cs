namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    /// <summary>
    /// Batch line for task material, with both stock and required quantities.
    /// </summary>
    public interface IBatchStockInfo
    {
        /// <summary>
        /// Číslo Šarže
        /// </summary>
        string BatchNumber { get; set; }

        /// <summary>
        /// Počet materiálů daného čísla šarže v dané místě. Název viz tabulka v Množství co je zadané na PP.
        /// </summary>
        decimal BatchStockQuantity { get; set; }

        /// <summary>
        /// Počet mjc materialu na úkol
        /// </summary>
        decimal RequiredQuantity { get; set; }

        /// <summary>
        /// Jednotka následující materiál (zadaná v PPos.jednotka). Bude se používat jako přídavek u nového materiálu.
        /// </summary>
        string QuantityUnit { get; set; }

        /// <summary>
        /// Batch-level counterpart of IStockInfo.IsMaterialMissing.
        /// </summary>
        bool IsBatchMaterialMissing { get; set; }
    }
}
