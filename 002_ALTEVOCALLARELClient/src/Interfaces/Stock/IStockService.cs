using ALTEVO.CALLAREL.Client.Models;
using FluentResults;
using System.Collections.Generic;
using System.Threading.Tasks;
using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Interfaces.Stock
{
    /// <summary>
    /// Stock lookups by days, warehouse and status.
    /// </summary>
    public interface IStockService
    {
        /// <summary>
        /// Načte dostupný podklad skladové zásoby
        /// </summary>
        /// <param name="days">počet dní, za jak dlouho</param>
        /// <param name="wareHouses">jeden sklad (id skladu) nebo skladové místo (id skladu egl)</param>
        Task<List<IStockInfo>> GetStockInfosAsync(int days,
                                                List<WareHouseInfo> wareHouses = null,
                                                List<IndmConfirmationStatus> statuses = null);

        /// <summary>
        /// Synchronous, unlike the other members.
        /// </summary>
        StocklistGroupingMode GetStocklistGrouping();

        /// <summary>
        /// Warehouse list depends on whether assistant material is shown.
        /// </summary>
        Task<List<WareHouseInfo>> GetAvailableWarehouses(bool canShowAssistantMaterial);

        /// <summary>
        /// Returns errors through a Result; GetStockInfosAsync does not.
        /// </summary>
        Task<Result<List<IActualStockInfo>>> GetActualStockList(bool canShowAssistantMaterial,
                                                    List<WareHouseInfo> wareHouseInfos);
    }
}
