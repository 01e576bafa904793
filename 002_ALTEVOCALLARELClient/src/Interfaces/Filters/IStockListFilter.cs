/*
 * Filter criteria for IStockInfo rows: search text, a WareHouseInfo selection, a non-nullable Days
 * count, confirmation statuses and an optional missing-material flag.
 */
using ALTEVO.CALLAREL.Client.Interfaces.Stock;
using ALTEVO.CALLAREL.Client.Models;
using WELDAVIK.DataModel.Enums.Confirmation;
using System.Collections;
using System.Collections.Generic;

namespace ALTEVO.CALLAREL.Client.Interfaces.Filters
{
    public interface IStockListFilter : IEntityFilter<IStockInfo>
    {      
        string SearchedText { get; set; }
        ICollection<WareHouseInfo> Warehouses { get; set; }
        int Days { get; set; }

        ICollection<IndmConfirmationStatus> Statuses { get; set; }
        bool? IsOnlyWithMissingMaterial { get; set; }
    }
}
