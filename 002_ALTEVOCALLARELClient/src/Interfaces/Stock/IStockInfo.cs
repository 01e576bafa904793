using ALTEVO.CALLAREL.Client.Extensions;
using WELDAVIK.DataModel.Enums.Confirmation;
using System;
using System.ComponentModel;

namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    /// <summary>
    /// A stock line per resource allocation; raises property-change notifications.
    /// </summary>
    public interface IStockInfo : IBaseEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// Id mat.listu
        /// </summary>
        string MaterialId { get; set; }

        /// <summary>
        /// Nazev mat.
        /// </summary>
        string MaterialName { get; set; }

        /// <summary>
        /// Cislo mat.
        /// </summary>
        string MaterialNumber { get; set; }

        string QuantityUnitId { get; set; }
        /// <summary>
        /// Jednotka mat.
        /// </summary>
        string QuantityUnit { get; set; }

        /// <summary>
        /// Skladove mnozstvi (soucet z mat.mist)
        /// </summary>
        decimal StockQuantity { get; set; }

        /// <summary>
        /// Id prirazeni zdroje
        /// </summary>
        string ResourceAllocationId { get; set; }

        string MyTaskName { get; set; }

        /// <summary>
        /// The allocation dates and AssemblyDate are all nullable.
        /// </summary>
        DateTime? ResourceAllocationStart { get; set; }

        DateTime? ResourceAllocationEnd { get; set; }

        DateTime? AssemblyDate { get; set; }

        /// <summary>
        /// Kolik celkem je materialu na prirazeni zdroje (součet tzv. batches, které jsou v tomto BE.
        /// </summary>
        decimal RequiredQuantity { get; set; }

        /// <summary>
        /// Task-level flag; each batch carries its own flag as well.
        /// </summary>
        bool IsMaterialMissing { get; set; }

        IndmConfirmationStatus MyTaskStatus { get; set; }

        /// <summary>
        /// Mat.mist
        /// </summary>
        ObservableCollectionExt<IBatchStockInfo> Batches { get; set; }

        /// <summary>
        /// Číslo zakázky
        /// </summary>
        string OrderReference { get; set; }
    }
}
